/*
 * Each guard tracks which attack hitboxes, tagged AtkUp, AtkDn, AtkLf or AtkRt, are touching it.
 * When the matching static Attack direction flag is on while that hitbox is in range, the guard
 * schedules its death once. After 0.395 s the guard-death sound plays and the guard object is
 * deactivated. If a guard touches the player, it flips its attack sprite and asks DieWin to kill
 * the player. Reset restores the sprite and clears all flags, and gethasCalled lets GuardConnect
 * chain one guard's death to another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
public class GuardUI : MonoBehaviour
{
    public GameObject speakerReferance;
    public GameObject guard;
    public Boolean isAGuard = true;
    
    private bool inRangeUp;
    private bool inRangeDn;
    private bool inRangeLf;
    private bool inRangeRt;
    private bool AtkUp;
    private bool AtkDn;
    private bool AtkLf;
    private bool AtkRt;
    /// <summary>
    /// Set when a death is scheduled and cleared only by Reset, so Update schedules a death at most
    /// once per reset.
    /// </summary>
    private bool hasCalled;
    public Sprite step0;
    public Sprite step1;
    public Sprite step2;
    public SpriteRenderer spriteRenderer;
    public musicManager musicReferance;
    public dropdown_funct codeReferance;
    // Start is called before the first frame update
    void Start()
    {
        musicReferance = speakerReferance.GetComponent<musicManager>();
        hasCalled = false;
    }

    // Update is called once per frame
    void Update()
    {
        AtkUp = Attack.isAttackingUp;
        AtkDn = Attack.isAttackingDn;
        AtkLf = Attack.isAttackingLf;
        AtkRt = Attack.isAttackingRt;
        // All four checks share hasCalled, so if two directions match in the same frame, only the
        // first one starts a coroutine.
        if (AtkUp && inRangeUp && !hasCalled){
            StartCoroutine(callCallWait());
            hasCalled = true;
        }
        if (AtkDn && inRangeDn && !hasCalled){
            StartCoroutine(callCallWait());
            hasCalled = true;
        }
        if (AtkLf && inRangeLf && !hasCalled){
            StartCoroutine(callCallWait());
            hasCalled = true;
        }
        if (AtkRt && inRangeRt && !hasCalled){
            StartCoroutine(callCallWait());
            hasCalled = true;
        }
    }

    public void callDeath(){
        StartCoroutine(callCallWait());
        hasCalled = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    
        // This lookup runs on every collision, before the tag is checked, and needs an object
        // tagged Player that has a DieWin component.
        DieWin dieReferance = GameObject.FindGameObjectWithTag("Player").GetComponent<DieWin>();
        if (collision.gameObject.tag == "Player" && isAGuard)
        {
            toAttack();
            dieReferance.CallDie(0);
        }
        else if(collision.gameObject.tag =="AtkUp"){
            inRangeUp = true;
        }else if(collision.gameObject.tag =="AtkDn"){
            inRangeDn = true;
        }else if(collision.gameObject.tag =="AtkLf"){
            inRangeLf = true;
        }else if(collision.gameObject.tag =="AtkRt"){
            inRangeRt = true;
        }
    }
    /// <summary>
    /// Leaving a hitbox clears only that direction's range flag, so the other directions stay
    /// armed.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision){
        if(collision.gameObject.tag =="AtkUp"){
            inRangeUp = false;
        }else if(collision.gameObject.tag =="AtkDn"){
            inRangeDn = false;
        }else if(collision.gameObject.tag =="AtkLf"){
            inRangeLf = false;
        }else if(collision.gameObject.tag =="AtkRt"){
            inRangeRt = false;
        }
    }

    public void Reset(){
        Debug.Log(guard.name);
        guard.SetActive(true);
        spriteRenderer.sprite = step0;
        hasCalled = false;
        inRangeUp = false;
        inRangeDn = false;
        inRangeLf = false;
        inRangeRt = false;
        
    }

    /// <summary>
    /// The sprite alternates between frames: from step0 or step2 it goes to step1, and from step1
    /// it goes to step2.
    /// </summary>
    void toAttack(){
        if(spriteRenderer.sprite == step1){
            spriteRenderer.sprite = step2;
        }else{
            spriteRenderer.sprite = step1;
        }
    }

    public Boolean gethasCalled(){
        if (hasCalled){
            return true;
        }else{
            return false;
        }
        
    }
    IEnumerator callCallWait(){
        // Only wraps CallWait with the fixed 0.395 s delay before the death sound and
        // deactivation.
        yield return StartCoroutine(CallWait(0.395f));
    }

    IEnumerator CallWait(float seconds){       
        yield return new WaitForSeconds(seconds);
        musicReferance.playGuardDeath();
        guard.SetActive(false);
    }
    
}
