/*
 * Lets the player build a small program out of code-block prefabs and then runs it on the player
 * character. Dropdown callbacks instantiate Move, Attack and Repeat blocks at spawnPoint and store
 * them in the static codeBlocks array, using count as the next slot. The start button calls
 * loadCode, which orders the blocks by their on-screen position into sortedCode and starts
 * runCode. runCode passes each block to Wait, which acts after a half-second delay and replays
 * earlier blocks recursively for Repeat blocks. resetCode restores the player, cameras, guards and
 * level flags but keeps the placed blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dropdown_funct : MonoBehaviour
{
    //Dropdowns
    public Dropdown dropdown, move_dropdown, attack_dropdown, repeat_dropdown;
    public GameObject Vdropdown, Vmove_dropdown, Vattack_dropdown, Vrepeat_dropdown;

    // Move code snippets
    public GameObject moveUp, moveDown, moveLeft, moveRight;
    // Attack code snippets
    public GameObject atkUp, atkDown, atkLeft, atkRight;
    // Repeat code snippets
    public GameObject rep1, rep2, rep3, rep4;

    //grid/spawn functionality
    private float[] xValues = new float[1001];
    public GameObject spawnObj;
    public Vector3 spawnPoint;
    /// <summary>
    /// Static, so every instance shares one list of spawned blocks, filled in spawn order at count.
    /// Unity's overloaded null check makes destroyed blocks read as null here.
    /// </summary>
    public static GameObject[] codeBlocks = new GameObject[1000];
    /// <summary>
    /// Holds the blocks in execution order, indexed by grid position rather than spawn order, and
    /// is rebuilt by each loadCode call.
    /// </summary>
    private GameObject[] sortedCode = new GameObject[1000];
    public GameObject access;
    private GameObject player;
    public SpriteRenderer playerRend;
    public Sprite norm;

    //guard access
    public GameObject[] guards = new GameObject[0];
    public GameObject guardReferance;

    /// <summary>
    /// Raised for the duration of runCode and cleared by resetCode. It is seeded from the inspector
    /// value isRunPub at Start.
    /// </summary>
    public static bool isRun;
    public bool isRunPub;

    public float time = 1f;
    public int count = 0;
    /// <summary>
    /// Holds the code of the last block picked from a sub-dropdown, using findFunc's 1–12
    /// numbering. Option 4 of the main dropdown spawns that block again.
    /// </summary>
    public int spawnChoice;
    public int index;

    public Button startButton;
    public Button resetButton;
    public Vector3 newPos;
    public GameObject startPos;

    public GameObject worldCam;
    public GameObject playerCam;
    
    public GameObject winText;
    public GameObject winButton;
    public GameObject ATD;
    /// <summary>
    /// Set when a Repeat block finds no earlier block to replay. While it is true, every pending
    /// Wait skips its action and shows showError instead, until resetCode clears it.
    /// </summary>
    public bool noRep;

    public GameObject showError;

    void Start()
    {
        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
        move_dropdown.onValueChanged.AddListener(spawnMove);
        attack_dropdown.onValueChanged.AddListener(spawnAttack);
        repeat_dropdown.onValueChanged.AddListener(spawnRepeat);
        // Captured once at Start, so later blocks spawn at this stored position.
        spawnPoint = spawnObj.transform.position;


        startButton.onClick.AddListener(loadCode);
        resetButton.onClick.AddListener(resetCode);
        // An object tagged Player must exist when this starts, because player and newPos are used
        // by every later step.
        player = GameObject.FindGameObjectWithTag("Player");
        newPos = player.transform.position;

        isRun = isRunPub;

    }

    void loadCode() {
        // Switches to the camera that follows the player for the run; resetCode switches back.
        worldCam.SetActive(false);
        playerCam.SetActive(true);
        
        // A fresh array each run means blocks moved or removed since the last run leave no stale
        // entries.
        sortedCode = new GameObject[1000];
        for(int i =0; i < codeBlocks.Length; i++) {
            if(codeBlocks[i] != null) {
                // Turns x into a slot after the int cast truncates toward zero: negative x gets
                // +35 and other x gets +50. For example, x = -30.6 gives -30 + 35 = 5, and x = 2.4
                // gives 2 + 50 = 52.
                if(codeBlocks[i].transform.position.x < 0) {
                    index = (int) codeBlocks[i].transform.position.x + 35;
                } else {
                    index = (int) codeBlocks[i].transform.position.x + 50;
                }

                // Only these exact y values count. y = -16 shifts the block into slots 100–199 and
                // y = -19 into 200–299, so those rows run after the first; any other y stays in
                // the first hundred.
                if(codeBlocks[i].transform.position.y == -16) {
                    index += 100;
                } else if(codeBlocks[i].transform.position.y == -19) {
                    index += 200;
                }
                // Two blocks that map to the same slot overwrite each other, and only the later
                // one in codeBlocks runs.
                sortedCode[index] = codeBlocks[i];
            }
        }
        // Control returns to the button handler at once, and the program runs over later frames.
        StartCoroutine(runCode());
    }

    IEnumerator runCode() {
        isRun = true;
        for(int i =0; i < sortedCode.Length; i++) {
            if(sortedCode[i] != null) {
                int function = findFunc(sortedCode[i]);

                index = i;
                if(function != 0) {
                    // Waiting on the nested coroutine makes blocks run strictly one after another,
                    // at least half a second each. Blocks whose name findFunc does not recognise
                    // (code 0) are skipped.
                    yield return StartCoroutine(Wait(.5f,function,index));
                }
            }
        }
        // Re-enabled only once the whole program has finished.
        resetButton.interactable = true;
    }

    /// <summary>
    /// Runs the block with code func found at slot index. After waitTime it does one of three
    /// things: for codes 1–4 it sets a target one unit from the player; for 5–8 it starts an
    /// attack; for Repeat codes 9–12 it replays up to 1–4 earlier non-empty slots by recursing into
    /// itself. Finally it moves the player to newPos.
    /// </summary>
    IEnumerator Wait(float waitTime, int func, int index) {
          // Starting from the current position means attack and repeat blocks leave the player
          // where it is.
          newPos = player.transform.position;
          yield return new WaitForSeconds(waitTime);
          // Once DieWin.stop is set, every remaining step is skipped; noRep does the same after a
          // Repeat runs out of earlier blocks.
          if(DieWin.stop == false && noRep == false) {

            if(func == 1) {
                newPos.Set(player.transform.position.x, player.transform.position.y+1, player.transform.position.z);
            } else if(func == 2) {
                newPos.Set(player.transform.position.x, player.transform.position.y-1, player.transform.position.z);
            } else if(func == 3) {
                newPos.Set(player.transform.position.x-1, player.transform.position.y, player.transform.position.z);
            } else if(func == 4) {
                newPos.Set(player.transform.position.x+1, player.transform.position.y, player.transform.position.z);
            } else if(func == 5) {
                ShowAttack(1);
            } else if(func == 6) {
                ShowAttack(2);
            } else if(func == 7) {
                ShowAttack(3);
            } else if(func == 8) {
                ShowAttack(4);
            }

            // A Repeat in slot 0 has nothing before it and does nothing.
            if(index>0) {
                if(func == 9) {
                    int repeat = 1;
                    int i = 0;
                    // Each pass steps one slot further back. So a Repeat_2 in slot 7 with blocks
                    // in slots 5 and 6 replays slot 6 and then slot 5, not slot 6 twice.
                    while(i<repeat) {
                        index--;
                        // Skips empty slots, going down no further than slot 0.
                        while(sortedCode[index] == null && index > 0) {
                            index--;
                        }
                        if(sortedCode[index] != null) {
                            yield return StartCoroutine(Wait(.5f, findFunc(sortedCode[index]),index));
                        } else {
                            // Reaching an empty slot 0 means there was no earlier block to replay.
                            noRep = true;
                        }
                        i++;
                    }
                } else if(func == 10) {
                    int repeat = 2;
                    int i = 0;
                    while(i<repeat) {
                        index--;
                        while(sortedCode[index] == null && index > 0) {
                            index--;
                        }
                        if(sortedCode[index] != null) {
                            yield return StartCoroutine(Wait(.5f, findFunc(sortedCode[index]),index));
                        } else {
                            noRep = true;
                            break;
                        }
                        i++;
                    }
                } else if(func == 11) {
                    int repeat = 3;
                    int i = 0;
                    while(i<repeat) {
                        index--;
                        while(sortedCode[index] == null && index > 0) {
                            index--;
                        }
                        if(sortedCode[index] != null) {
                            yield return StartCoroutine(Wait(.5f, findFunc(sortedCode[index]),index));
                        } else {
                            noRep = true;
                            break;
                        }
                        i++;
                    }
                } else if(func == 12) {
                    int repeat = 4;
                    int i = 0;
                    while(i<repeat) {
                        index--;
                        while(sortedCode[index] == null && index > 0) {
                            index--;
                        }
                        if(sortedCode[index] != null) {
                            yield return StartCoroutine(Wait(.5f, findFunc(sortedCode[index]),index));
                        }   else {
                            noRep = true;
                            break;
                        }
                        i++;
                    }
                }
            }
            // Nested Wait calls overwrite the newPos field with the player's position. After a
            // Repeat, this therefore keeps the player where the replayed blocks left it.
            player.transform.position = newPos;
            newPos = player.transform.position;
        } else {
            // Only the noRep case shows an error; a stop through DieWin.stop is silent here.
            if(noRep) {
                showError.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Identifies a block by its instance name, which Unity builds from the prefab name plus
    /// "(Clone)". It returns 1–4 for moves (up, down, left, right), 5–8 for attacks in the same
    /// order, 9–12 for Repeat 1–4 and 0 for anything else, so a renamed prefab's blocks are
    /// skipped.
    /// </summary>
    int findFunc(GameObject func) {
        int func_num = 0;
        if(func.name == "MoveUp_Func(Clone)") {
            func_num = 1;
        } else if(func.name == "MoveDown_Func(Clone)") {
            func_num = 2;
        } else if(func.name == "MoveLeft_Func(Clone)") {
            func_num = 3;
        } else if(func.name == "MoveRight_Func(Clone)") {
            func_num = 4;
        } else if(func.name == "AttackUp_Func(Clone)") {
            func_num = 5;
        } else if(func.name == "AttackDown_Func(Clone)") {
            func_num = 6;
        } else if(func.name == "AttackLeft_Func(Clone)") {
            func_num = 7;
        } else if(func.name == "AttackRight_Func(Clone)") {
            func_num = 8;
        } else if(func.name == "Repeat_1(Clone)") {
            func_num = 9;
        } else if(func.name == "Repeat_2(Clone)") {
            func_num = 10;
        } else if(func.name == "Repeat_3(Clone)") {
            func_num = 11;
        } else if(func.name == "Repeat_4(Clone)") {
            func_num = 12;
        }
        return func_num;
    }

    //Code to simply reset the run. Will return player to start and reset the level state
    public void resetCode() { 
        worldCam.SetActive(true);
        playerCam.SetActive(false);
        
        // codeBlocks is left untouched, so the same program can run again after a reset.
        player.transform.position = startPos.transform.position;
        winText.SetActive(false);
        winButton.SetActive(false);
        DieWin.stop = false;

        playerRend.sprite = norm;
        isRun = false;
        noRep = false;
        showError.SetActive(false);
        
        // Guards without a GuardUI component are skipped.
        for(int i = 0; i < guards.Length; i+=1) {
            GuardUI guardUI = guards[i].GetComponent<GuardUI>();
            if(guardUI != null) {
                guardUI.Reset();
            }
        }

        // Totems are reset only when GlobalVolume.level3Unlock is set and ATD is assigned, and ATD
        // must then carry an allTotemsDestroyed component.
        if(GlobalVolume.level3Unlock) {
            if(!(ATD == null)) {
                allTotemsDestroyed totems = ATD.GetComponent<allTotemsDestroyed>();
                totems.Reset();
            }
        }
    }
    /// <summary>
    /// Maps directions 1–4 (up, down, left, right) to SpriteModify indices 0–3 on the Player-tagged
    /// object's Attack component. The coroutine is not awaited, so step timing comes only from
    /// Wait.
    /// </summary>
    void ShowAttack(int UDLR) {
        access = GameObject.FindGameObjectWithTag("Player");
        Attack attack = access.GetComponent<Attack>();
        if(UDLR==1) {
            StartCoroutine(attack.SpriteModify(0));
            Debug.Log("ATTACK UP");
        } else if(UDLR==2) {
            StartCoroutine(attack.SpriteModify(1));
            Debug.Log("ATTACK DOWN");
        } else if(UDLR==3) {
            StartCoroutine(attack.SpriteModify(2));
            Debug.Log("ATTACK LEFT");
        } else if(UDLR==4) {
            StartCoroutine(attack.SpriteModify(3));
            Debug.Log("ATTACK RIGHT");
        }
    }

    void EraseCode(){
        //Deactivation needed to prevent buggy behavior. Can't destroy on spot
        //as it needs to undergo one cycle to fully destroy before assigning new
        for(int i = 0; i < 1000; i++) {
            if(codeBlocks[i] != null) {
                codeBlocks[i].SetActive(false);
            }
        }
        //Reset the code block list
        codeBlocks = new GameObject[1000];
    }

    //function that selects the correct drop down from main dropdown
    void OnDropdownValueChanged(int value) {
        // Values 1–3 open the move, attack or repeat sub-dropdown and hide the main one. Value 4
        // spawns another copy of the last block picked (spawnChoice). Other values do nothing.
        switch(value) {
            case 1:
                Vmove_dropdown.SetActive(true);
                Vdropdown.SetActive(false);
                break;
            case 2:
                Vattack_dropdown.SetActive(true);
                Vdropdown.SetActive(false);
                break;
            case 3:
                Vrepeat_dropdown.SetActive(true);
                Vdropdown.SetActive(false);
                break;
            case 4:
                Debug.Log("IT WORKING!");
                Debug.Log(spawnChoice);
                // While spawnChoice is still 0, no block is made, but count still advances.
                switch(spawnChoice) {
                    //Spawns proper code snippets,  child functionality of this is 'spawnX'
                    case 1:
                        codeBlocks[count] = Instantiate(moveUp, spawnPoint, Quaternion.identity);
                        break;
                    case 2:
                        codeBlocks[count] = Instantiate(moveDown, spawnPoint, Quaternion.identity);
                        break;
                    case 3:
                        codeBlocks[count] = Instantiate(moveLeft, spawnPoint, Quaternion.identity);
                        break;
                    case 4:
                        codeBlocks[count] = Instantiate(moveRight, spawnPoint, Quaternion.identity);
                        break;
                    case 5:
                        codeBlocks[count] = Instantiate(atkUp, spawnPoint, Quaternion.identity);
                        break;
                    case 6:
                        codeBlocks[count] = Instantiate(atkDown, spawnPoint, Quaternion.identity);
                        break;
                    case 7:
                        codeBlocks[count] = Instantiate(atkLeft, spawnPoint, Quaternion.identity);
                        break;
                    case 8:
                        codeBlocks[count] = Instantiate(atkRight, spawnPoint, Quaternion.identity);
                        break;
                    case 9:
                        codeBlocks[count] = Instantiate(rep1, spawnPoint, Quaternion.identity);
                        break;
                    case 10:
                        codeBlocks[count] = Instantiate(rep2, spawnPoint, Quaternion.identity);
                        break;
                    case 11:
                        codeBlocks[count] = Instantiate(rep3, spawnPoint, Quaternion.identity);
                        break;
                    case 12:
                        codeBlocks[count] = Instantiate(rep4, spawnPoint, Quaternion.identity);
                        break;
                    default:
                        break;
                }
                count++;
                break;
            default:
                break;
        }
        // Resetting the selection to 0 lets the same option be chosen again, since onValueChanged
        // fires only when the value changes.
        dropdown.value = 0;
    }

    //Button onClicks with buttons placed on 'move' subdrop
    void spawnMove(int value) {
        // Values 1–4 map to up, down, left and right, and each spawned block takes slot count.
        if(value == 1) {
            codeBlocks[count] = Instantiate(moveUp, spawnPoint, Quaternion.identity);
            spawnChoice = 1;
        } else if(value == 2) {
            codeBlocks[count] = Instantiate(moveDown, spawnPoint, Quaternion.identity);
            spawnChoice = 2;
        } else if(value == 3) {
            codeBlocks[count] = Instantiate(moveLeft, spawnPoint, Quaternion.identity);
            spawnChoice = 3;
        } else if(value == 4) {
            codeBlocks[count] = Instantiate(moveRight, spawnPoint, Quaternion.identity);
            spawnChoice = 4;
        }
        count++;
        move_dropdown.value = 0;
        // Hides the sub-dropdown and shows the main one again, so the next choice starts from the
        // top menu.
        Vmove_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Button onClicks with buttons placed on 'attack' subdrop
    void spawnAttack(int value) {
        // Same pattern as spawnMove, recording attack codes 5–8.
        if(value == 1) {
            codeBlocks[count] = Instantiate(atkUp, spawnObj.transform.position, Quaternion.identity);
            spawnChoice = 5;            
        } else if(value == 2) {
            codeBlocks[count] = Instantiate(atkDown, spawnPoint, Quaternion.identity);
            spawnChoice = 6;
        } else if(value == 3) {
            codeBlocks[count] = Instantiate(atkLeft, spawnPoint, Quaternion.identity);
            spawnChoice = 7;
        } else if(value == 4) {
            codeBlocks[count] = Instantiate(atkRight, spawnPoint, Quaternion.identity);
            spawnChoice = 8;
        }
        count++;
        attack_dropdown.value = 0;
        Vattack_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Button onClicks with buttons placed on 'repeat' subdrop
    void spawnRepeat(int value) {
        // Records Repeat codes 9–12, matching findFunc.
        if(value == 1) {
            codeBlocks[count] = Instantiate(rep1, spawnPoint, Quaternion.identity);
            spawnChoice = 9;
        } else if(value == 2) {
            codeBlocks[count] = Instantiate(rep2, spawnPoint, Quaternion.identity);
            spawnChoice = 10;
        } else if(value == 3) {
            codeBlocks[count] = Instantiate(rep3, spawnPoint, Quaternion.identity);
            spawnChoice = 11;
        } else if(value == 4) {
            codeBlocks[count] = Instantiate(rep4, spawnPoint, Quaternion.identity);
            spawnChoice = 12;
        }
        count++;
        repeat_dropdown.value = 0;
        Vrepeat_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Update function that keeps the player camera on the player. Also handles erasing code with Backspace and Space
    void Update()
    {
        
        // The camera tracks the player at a fixed z of -10, in front of the 2D scene. This local
        // newPos hides the field of the same name.
        Vector3 newPos = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        playerCam.transform.position = newPos;


        // Editing keys work only while resetButton's Button component is disabled.
        if(resetButton.enabled == false) {
            if(Input.GetKeyDown(KeyCode.Backspace)) {
                // Backspace destroys every spawned block and empties the list, so the next block
                // goes into slot 0.
                for(int i = 0; i < codeBlocks.Length; i++) {
                    if(codeBlocks[i] != null) {
                        Destroy(codeBlocks[i].gameObject);
                    }
                }
                codeBlocks = new GameObject[1000];
                count = 0;
            } else if(Input.GetKeyDown(KeyCode.Space)) {
                // Space moves count back by two, not below zero, and destroys the block in that
                // slot. For example, count 5 becomes 3 and slot 3 is destroyed.
                if(count > 1) {
                    count -= 2;
                } else {
                    count = 0;
                }
                if(codeBlocks[count] != null) {
                    Destroy(codeBlocks[count].gameObject);
                }
            }
        }
    }
    
}
