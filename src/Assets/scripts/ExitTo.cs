using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitTo : MonoBehaviour
{
    public Button Button;
    public string sceneName;
    void Start()
    {
        // Add a click listener to the button
        
        Button.onClick.AddListener(loadTutorial);

    }
    void loadTutorial()
    {
      SceneManager.LoadScene(sceneName);
    }
}
