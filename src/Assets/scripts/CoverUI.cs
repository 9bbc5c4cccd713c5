/*
 * Kills the player with the blocked death sound when a Player-tagged object collides with this
 * one.
 */
using UnityEngine;

public class CoverUI : MonoBehaviour
{   
    private void OnCollisionEnter2D(Collision2D collision) 
    {
        DieWin script = GameObject.FindGameObjectWithTag("Player").GetComponent<DieWin>();
        

        if (collision.gameObject.tag == "Player") {
            script.CallDie(2);
        }    
    }
}
