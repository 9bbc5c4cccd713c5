/*
 * Decides the player's win or loss from trigger contacts, by collider name. Win shows the win text
 * and button, while NoWalk and Blocked go to CallDie, which shows the dead sprite. Both outcomes
 * set the static stop flag and play a matching sound through the musicManager found by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DieWin : MonoBehaviour
{   
    private GameObject referance;
    public SpriteRenderer player;
    public Sprite dead;

    /// <summary>
    /// Static, so other scripts can read it without a reference; it is set on both win and loss.
    /// </summary>
    public static bool stop;

    public GameObject winText;
    public GameObject winButton;
    

    void Start()
    {   
        
    }

        public void OnTriggerEnter2D(Collider2D collision)

    {   
        musicManager referance = GameObject.FindGameObjectWithTag("SpeakerManager").GetComponent<musicManager>();
        if (collision.name == "Win")
        {   
            Debug.Log("WIN");
            stop = true;
            referance.winSound();
            winText.SetActive(true);
            winButton.SetActive(true);
            
        }
        else if (collision.name == "NoWalk")
        {
            CallDie(1);
        }
        else if (collision.name == "Blocked")
        {
            Debug.Log("BLOCK");
            CallDie(2);
        }
    }

    /// <summary>
    /// a selects the sound: 0 is killed, 1 is burnt, and any other value is blocked. Here NoWalk
    /// passes 1, and Blocked and CoverUI pass 2.
    /// </summary>
    public void CallDie(int a)
    {   
        musicManager referance = GameObject.FindGameObjectWithTag("SpeakerManager").GetComponent<musicManager>();
        Debug.Log("Lose");
        player.sprite = dead;
        stop = true;
        if(a==0) {
            referance.killedSound();
        } else if(a==1) {
            referance.burntSound();
        } else {
            referance.blockedSound();
        }
    }

    IEnumerator CallWait()
    {
        yield return StartCoroutine(Wait(0.5f));
    }
    IEnumerator Wait(float seconds) {
        yield return new WaitForSeconds(seconds);
        Debug.Log("Leave to game");
    }
}
