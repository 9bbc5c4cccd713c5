/*
 * Wires two buttons at start: one loads the StartScreen scene, and the other quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalWinToStartOrExit : MonoBehaviour
{
    public Button tostartButton;
    public Button toexitButton;
    void Start()
    {
        tostartButton.onClick.AddListener(gotoStart);
        toexitButton.onClick.AddListener(gotoExit);
    }
    void gotoStart()
    {
        SceneManager.LoadScene("StartScreen");
    }
    void gotoExit()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
