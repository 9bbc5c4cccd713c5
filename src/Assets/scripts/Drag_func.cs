/*
 * Lets the player drag a code block with the mouse and drop it onto a snap point. Press records
 * the grab offset and publishes the block through the static dragObject. Each frame while
 * dragging, the block follows the mouse inside the camera view. Release snaps it to
 * grid_func.closeSnap if one is set, and each step plays its own click sound. Start also hooks the
 * DeleteLast button to remove the newest block in dropdown_funct.codeBlocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drag_func : MonoBehaviour
{
    private Vector3 offset;        // Offset from the mouse position to the object
    private bool isDragging = false;  // Indicates if the object is being dragged
    public static GameObject dragObject;
    public GameObject deleteObj;
    /// <summary>
    /// Static and written by every instance each frame, so its value comes from whichever
    /// instance's Update ran last.
    /// </summary>
    public static bool isDrag;

    public Button resetCode;

    private Button[] buttons;
    private Button deleteButton;

    public static AudioSource[] speakers;
    public AudioSource speaker;
    public AudioClip clickInto, clickOut, clickOver;

    private Camera mainCamera;
    private Vector3 minCameraBounds;
    private Vector3 maxCameraBounds;

    public void Start()
    {
        buttons = FindObjectsOfType<Button>();
        for(int i =0; i<buttons.Length; i++){
            if(buttons[i].name == "DeleteLast"){
                deleteButton = buttons[i];
            }
        }
        // Needs a Button named DeleteLast in the scene; without one, deleteButton is still null
        // here.
        deleteButton.onClick.AddListener(deleteLast);

        speakers = FindObjectsOfType<AudioSource>();
        for(int i =0; i < speakers.Length; i++){
            if(speakers[i].name == "SnapSpeaker"){
                speaker = speakers[i];
            }
        }

        mainCamera = Camera.main;

        // The viewport corners (0,0) and (1,1), taken at this block's distance from the camera,
        // give the world rectangle visible at the block's depth.
        float cameraDistance = Mathf.Abs(mainCamera.transform.position.z - transform.position.z);
        minCameraBounds = mainCamera.ViewportToWorldPoint(new Vector3(0, 0, cameraDistance));
        maxCameraBounds = mainCamera.ViewportToWorldPoint(new Vector3(1, 1, cameraDistance));
    }


    private void OnMouseDown()
    {
        // The offset keeps the grab point under the cursor, so the block does not jump to centre
        // on the mouse.
        offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        isDragging = true;
        dragObject = this.gameObject;
        deleteObj = dragObject;

        speaker.clip = clickOut;
        speaker.Play();
    }

    private void OnMouseUp()
    {      
        // closeSnap is set elsewhere; when it is null, the block stays where it was dropped and
        // plays the miss sound.
        if(grid_func.closeSnap != null) {
            gameObject.transform.position = grid_func.closeSnap.transform.position;
            speaker.clip = clickInto;
            speaker.Play();
        } else {
            speaker.clip = clickOver;
            speaker.Play();
        }
        isDragging = false;
        dragObject = null;
    }

    void deleteLast(){
        // Scans from the end and destroys only the last non-null entry; if every entry is null,
        // nothing happens.
        for(int i =dropdown_funct.codeBlocks.Length-1; i>=0; i--){
            if(dropdown_funct.codeBlocks[i] != null){
                Destroy(dropdown_funct.codeBlocks[i]);
                break;
            }
        }
    }

    void Update()
    {
        if (isDragging)
        {
            // Convert mouse position to world space
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
            mousePosition.z = transform.position.z; // Set the (world) z-coordinate to the object's z-coordinate
            transform.position = mousePosition;

            // Clamp object's position within camera bounds for (world) x, y-coordinates 
            Vector3 newPosition = deleteObj.transform.position;
            // The one-unit margin keeps the block's pivot inside each edge; for example, bounds of
            // -8 to 8 on x clamp it to -7 to 7.
            newPosition.x = Mathf.Clamp(newPosition.x, minCameraBounds.x+1f, maxCameraBounds.x-1f);
            newPosition.y = Mathf.Clamp(newPosition.y, minCameraBounds.y+1f, maxCameraBounds.y-1f);
            transform.position = newPosition;

        }
        isDrag = isDragging;
    }


}
