/*
 * Plays a short attack animation on one of four directional sprite renderers and raises a static
 * flag for that direction while it runs. SpriteModify maps index 0–3 (up, down, left, right) to a
 * renderer and starts Animate, which steps one frame every 0.05 seconds by calling itself, then
 * clears all four flags and plays the attack sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    [SerializeField]
    public Sprite[] Attacks = new Sprite[5];
    public SpriteRenderer Up;
    public SpriteRenderer Down;
    public SpriteRenderer Left;
    public SpriteRenderer Right;

    public int num;

    /// <summary>
    /// Static, so every Attack instance shares them; Animate sets one per direction and clears all
    /// four together when any animation finishes.
    /// </summary>
    public static bool isAttackingUp;
    public static bool isAttackingDn;
    public static bool isAttackingLf;
    public static bool isAttackingRt;

    public GameObject musicReferance;

    public IEnumerator SpriteModify(int i) {
        num = 1;
        if(i==0) {
            yield return StartCoroutine(Animate(Up,num,1));
        }
        else if(i==1) {
            yield return StartCoroutine(Animate(Down,num,2));
        }
        else if(i==2) {
            yield return StartCoroutine(Animate(Left,num,3));
        }
        else if(i==3) {
            yield return StartCoroutine(Animate(Right,num,4));
        }
    }

    public IEnumerator Animate(SpriteRenderer sprite, int count, int ID) {
        if(ID==1){
            isAttackingUp = true;
        }
        if(ID==2){
            isAttackingDn = true;
        }
        if(ID==3){
            isAttackingLf = true;
        }
        if(ID==4){
            isAttackingRt = true;
        }
        yield return new WaitForSeconds(0.05f);
        // Traced from count 1: Attacks[1] through Attacks[4] are shown, count 5 clears the sprite,
        // then ++count reaches 6 and the recursion stops after five waits (0.25 s).
        if(count<5) {
            sprite.sprite = Attacks[count];
        } else {
            sprite.sprite = null;
        }
        if(++count<6) {
            yield return StartCoroutine(Animate(sprite,count, ID));
        } else {
            isAttackingUp = false;
            isAttackingDn = false;
            isAttackingLf = false;
            isAttackingRt = false;
            musicReferance = GameObject.FindGameObjectWithTag("SpeakerManager");
            musicReferance.GetComponent<musicManager>().playAttack();
        }
    }
}
