using UnityEngine;
using UnityEngine.UI;

public class StartLevel : MonoBehaviour
{
    // Start is called before the first frame update
    public Button start;
    void Start()
    {
        start.onClick.Invoke();
    }
}
