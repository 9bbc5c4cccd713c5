/*
 * Opens the exits once all three totems are inactive. Each frame, if no totem is active, it hides
 * the three blocks and shows the three exits; Reset does the reverse.
 */
using UnityEngine;

public class allTotemsDestroyed : MonoBehaviour
{
    public GameObject totem1;
    public GameObject totem2;
    public GameObject totem3;

    public GameObject block1;
    public GameObject block2;
    public GameObject block3;

    public GameObject exit1;
    public GameObject exit2;
    public GameObject exit3;

    // Update is called once per frame
    void Update()
    {
        if (!totem1.activeSelf && !totem2.activeSelf && !totem3.activeSelf) {
            block1.SetActive(false);
            block2.SetActive(false);
            block3.SetActive(false);

            exit1.SetActive(true);
            exit2.SetActive(true);
            exit3.SetActive(true);
        }
    }

    /// <summary>
    /// Update reapplies the open state every frame while all totems are inactive, so Reset only
    /// holds once a totem is active again.
    /// </summary>
    public void Reset() {

        block1.SetActive(true);
        block2.SetActive(true);
        block3.SetActive(true);

        exit1.SetActive(false);
        exit2.SetActive(false);
        exit3.SetActive(false);
    }
}
