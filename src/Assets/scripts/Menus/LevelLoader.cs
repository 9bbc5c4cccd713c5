/*
 * Wires the three hub buttons to load the scenes Level_1, Level_2 and Level_3 by name, so each
 * scene must be included in the build.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class LevelLoader : MonoBehaviour
{
    // Start is called before the first frame update
    public Button level_1;
    public Button level_2;
    public Button level_3;
    void Start()
    {
        level_1.onClick.AddListener(loadL1);
        level_2.onClick.AddListener(loadL2);
        level_3.onClick.AddListener(loadL3);
        
    }
    void loadL1(){
        SceneManager.LoadScene("Level_1");
    }
    
    void loadL2(){
        SceneManager.LoadScene("Level_2");
    }
    void loadL3(){
        SceneManager.LoadScene("Level_3");
    }
   
}
