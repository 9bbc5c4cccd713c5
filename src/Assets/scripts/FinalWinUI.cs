/*
 * Loads FinalWinScene as soon as a Player-tagged object collides with this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalWinUI : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            SceneManager.LoadScene("FinalWinScene");
        }
    }
}
