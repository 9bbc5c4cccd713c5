using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LeaveIntro : MonoBehaviour
{
    public Button winButton;

    // Start is called before the first frame update
    void Start()
    {
        winButton.onClick.AddListener(loadTutorial);
    }

    void loadTutorial(){
        SceneManager.LoadScene("LevelHub");
    }
   
}
