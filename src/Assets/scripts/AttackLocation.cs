/*
 * Keeps four attack objects positioned around the player every frame: 0.864 units above, below,
 * left and right of it, each rotated to face outward from its side.
 */
using UnityEngine;

public class AttackLocation : MonoBehaviour
{
    public GameObject player;

    public GameObject attackUp;
    public GameObject attackDown;
    public GameObject attackLeft;
    public GameObject attackRight;

    // Update is called once per frame
    void Update()
    {
        // Rotations about z for a 2D scene: right is 0°, up 90°, left 180° and down -90°.
        Quaternion up = Quaternion.Euler(0, 0, 90);
        Quaternion dn = Quaternion.Euler(0, 0, -90);
        Quaternion lf = Quaternion.Euler(0, 0, 180);
        Quaternion rt = Quaternion.Euler(0, 0, 0);
        // Only x or y is offset, and z follows the player.
        attackUp.transform.position = new Vector3(player.transform.position.x, player.transform.position.y+.864f, player.transform.position.z);//default .864f, -.864f
        attackDown.transform.position = new Vector3(player.transform.position.x, player.transform.position.y-.864f, player.transform.position.z);
        attackLeft.transform.position = new Vector3(player.transform.position.x-.864f, player.transform.position.y, player.transform.position.z);
        attackRight.transform.position = new Vector3(player.transform.position.x+.864f, player.transform.position.y, player.transform.position.z);
        attackUp.transform.rotation = up;
        attackDown.transform.rotation = dn;
        attackLeft.transform.rotation = lf;
        attackRight.transform.rotation = rt;
    }
}
