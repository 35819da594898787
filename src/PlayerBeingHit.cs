/*
 * Sits on the player's hit area and turns collisions into damage by the other object's name. An
 * "EnemyBullet" gives its EnemyProjectiles damage and is destroyed. A "Foe" gives
 * FoeController.myDMG and is told it was rammed. Either way the damage goes to
 * PlayerController.ReceiveDMG. Leaving the screen calls MoveBack.
 */
using UnityEngine;

public class PlayerBeingHit : MonoBehaviour
{
    int incomingDMG;
    public GameObject player;
    PlayerController playerController;

    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
       // Contains matches any name holding the word, such as spawned clones. A name matching both
       // is treated as a bullet.
       if(col.gameObject.name.Contains("EnemyBullet"))
        {
            incomingDMG = 0;
            incomingDMG = col.gameObject.GetComponent<EnemyProjectiles>().dMG;
            // The damage is read before the bullet is destroyed.
            Destroy(col.gameObject);
            //zniz hp
            playerController.ReceiveDMG(incomingDMG);
        }
        else if(col.gameObject.name.Contains("Foe"))
        {
            incomingDMG = 0;
            incomingDMG = col.gameObject.GetComponent<FoeController>().myDMG;
            col.gameObject.GetComponent<FoeController>().Rammed();
            //zniz hp
            playerController.ReceiveDMG(incomingDMG);
        }
    }



    void OnBecameInvisible()
    {
        playerController.MoveBack();
    }
}
