/*
 * Player bullet set up by ReceiveInfo. It takes its damage, picks a sprite by type index and gets
 * a single push along its facing of speed × 50, so speed 4 pushes with force 200. It is destroyed
 * on leaving the screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class Projectiles : MonoBehaviour
{
    public int dMG = 1;
    int type;
    float speed;
    //bullet spr
    public List<Sprite> bulletSprites;

    public void ReceiveInfo(int dmgR, int typeR, float speedR, GameObject theShooter)
    {
        Rigidbody2D myRigidBody = GetComponent<Rigidbody2D>();
        dMG = dmgR;
        type = typeR;
        speed = speedR;
        ChangeMyLook();

        myRigidBody.AddForce(transform.right * speed * 50);
    }

    void ChangeMyLook()
    {
        //bullet look
        string filepath = "Projectiles/projectiles";
        bulletSprites.AddRange(Resources.LoadAll<Sprite>(filepath));
        // Type 0 picks the first loaded sprite, so typeR must be a valid index.
        GetComponent<SpriteRenderer>().sprite = bulletSprites[type];
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Destroys()
    {
 
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
