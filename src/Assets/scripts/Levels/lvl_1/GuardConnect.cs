/*
 * Each frame this links the first two guards: once either guard's GuardUI reports a scheduled
 * death, the other guard is told to die too.
 */
using UnityEngine;

public class GuardConnect : MonoBehaviour
{
    public GameObject[] guards;

    // Update is called once per frame
    void Update()
    {
        GuardUI guard1UI = guards[0].GetComponent<GuardUI>();
        GuardUI guard2UI = guards[1].GetComponent<GuardUI>();
        if (guard1UI != null && guard1UI.gethasCalled()){
            guard2UI.callDeath();
        }else if (guard2UI != null && guard2UI.gethasCalled()){
            guard1UI.callDeath();
        }
    }
}
