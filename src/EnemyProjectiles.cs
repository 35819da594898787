/*
 * Enemy bullet that starts moving only after ReceiveInfo sets its damage. That call picks a
 * sprite, derives a speed and starts a 10-second self-destruct. Each frame it slides left toward a
 * fixed point. It is destroyed by the timer, on passing x = -10, or on leaving the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EnemyProjectiles : MonoBehaviour
{
    public int dMG = 1;
    //bullet spr
    public List<Sprite> bulletSprites;
    Rigidbody2D myRigidBody;
    IEnumerator selfdestruct;
    Vector3 myTarget;
    float mySpeed;

    public void ReceiveInfo(int dmgR, GameObject theShooter)
    {
        // The target is 100 units left at the same height and depth, so MoveTowards gives a
        // straight horizontal flight.
        myTarget = new Vector3(transform.position[0] -100, transform.position[1], transform.position[2]);
        myRigidBody = GetComponent<Rigidbody2D>();
        dMG = dmgR;
        ChangeMyLook();

        // Speed grows with damage. For example, damage 3 gives 15 units per second.
        mySpeed = (dMG * 5);

        // The coroutine is kept in a field so OnBecameInvisible can stop it before destroying the
        // object.
        selfdestruct = WaitBeforeDeleting();
        StartCoroutine(selfdestruct);
    }

    void ChangeMyLook()
    {
        //bullet look
        string filepath = "Projectiles/projectiles";
        bulletSprites.AddRange(Resources.LoadAll<Sprite>(filepath));
        // Damage 1 picks the first loaded sprite, so dMG must be between 1 and the sprite count.
        GetComponent<SpriteRenderer>().sprite = bulletSprites[dMG -1];
    }

    IEnumerator WaitBeforeDeleting()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if(transform.position[0] < -10f)
        {
            Destroy(gameObject);
        }
        transform.position = Vector3.MoveTowards(transform.position, myTarget, mySpeed * Time.deltaTime);
    }
    void OnBecameInvisible()
    {
        StopCoroutine(selfdestruct);
        Destroy(gameObject);
    }
}
