using UnityEngine;
using UnityEngine.UI;

public class UnlockLevels : MonoBehaviour
{
    public Button level2;
    public Button level3;
    

    // Update is called once per frame
    void Update()
    {
        level2.interactable = GlobalVolume.level2Unlock;
        level3.interactable = GlobalVolume.level3Unlock;
    }
}
