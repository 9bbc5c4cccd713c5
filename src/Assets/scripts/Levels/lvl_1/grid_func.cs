using UnityEngine;

public class grid_func : MonoBehaviour
{
    public GameObject snapgridManager; // gameobject that has snap grid blocks as children of it
    public GameObject dragFunc;
    public GameObject snapPrefab; //prefab used to make the snap grid
    public static GameObject[,] grid; //array of snap grid blocks
    public GameObject start; //start block in the code editor (if it is close to a snap grid block, a code block can't snap to that snap grid block)
    public static int rows; //number of rows in snap grid
    public static int columns; // number of columns in snap grid

    public static GameObject closeSnap; //closest snap grid block
    public GameObject prevSnap; //the previous closest snap grid block
    public float y = -13.0f; //y position of first snap grid
    public float x = -21.0f; // x position of first snap grid
    public Material currentMat; //current material for the closest snap grid
    public Material defaultMat; //default snap grid block material
    public Material highMat; //highlghted snap grid block material
    public bool snapFull;
    public bool reset;
    // Start is called before the first frame update
    public void Start()
    {
        rows = 3;
        columns = 32;
        grid = new GameObject[rows, columns];
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++) // create snap grid at proper x and y coordinate and with provided prefab, and set an an child for the gameobject it is attatched to
            {
                grid[i, j] = Instantiate(snapPrefab, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                x++;
            }
            x = -21f;
            y -= 3f;
        }

    }

    public void Update() // highlghtes closest snap grid to the code block being dragged and making another snap grid default when it is not closer anymore
    {
        prevSnap.GetComponent<Renderer>().material = defaultMat;
        dragFunc = Drag_func.dragObject;
        closeSnap = null;
        if (dragFunc != null)
        {
            rows = 3;
            columns = 32;
            float min = Mathf.Infinity;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        j++;
                    }
                    GameObject snapBlock = grid[i, j];
                    float distance = Vector3.Distance(snapBlock.transform.position, dragFunc.transform.position);
                    if (distance < min)
                    {
                        min = distance;
                        closeSnap = snapBlock;
                    }
                }
            }

            for (int i = 0; i < dropdown_funct.codeBlocks.Length; i++)// do not snap to snap grid block that is already being occupied
            {
                if (dropdown_funct.codeBlocks[i] != null && closeSnap != null)
                {
                    if (closeSnap.transform.position.x == dropdown_funct.codeBlocks[i].transform.position.x && closeSnap.transform.position.y == dropdown_funct.codeBlocks[i].transform.position.y)
                    {
                        closeSnap = null; // if snap grid block is full, close snap is set to null
                    }
                    else
                    {
                        closeSnap.GetComponent<Renderer>().material = highMat; // for all snap grid blocks, they become highlighted depending on if they are closest to the code block being dragged or not
                        if (closeSnap != null)
                        {
                            prevSnap = closeSnap;
                        }
                    }
                }
            }

        }

    }
}
