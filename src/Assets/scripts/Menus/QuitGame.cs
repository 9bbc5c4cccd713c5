using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuitGame : MonoBehaviour
{
    // Start is called before the first frame update
    public Button quitButton;
    void Start()
    {
        quitButton.onClick.AddListener(Leave);
    }

    void Leave()
    {
        Application.Quit();
    }
}
