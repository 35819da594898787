/*
 * Animates the ship shown on the menu: it holds the full-thrust animation, bobs 0.05 above and
 * below its start height, and fires both weapons nonstop with no input or magazine. Shot speed,
 * type, damage and fire rate are read from the upgrade levels in MainMenuResources' statics each
 * time a shot is allowed, so purchases show at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMenuManager : MonoBehaviour
{
    public Animator anim;
	private float shootingSpeed = 0.3f;
	private int shotDMG = 1;
	private float shotSpeed = 50f;
	private float shootingSpeed2 = 0.3f;
	private int shotDMG2 = 1;
	private float shotSpeed2 = 50f;
	public GameObject bullet;
	public GameObject usedCasing;
	private bool shootingDenied = false;
	private bool shootingDenied2 = false;
	private IEnumerator shootingCoolDown;
	private IEnumerator shootingCoolDown2;
	private int shotType;
	private int shotType2;
	private Vector3 startPosition;
	private Vector3 goToPosition;
    // Start is called before the first frame update
    void Start()
    {
        anim.SetBool("Full", true);
        anim.SetBool("Breaking", false);
        anim.SetBool("Idle", false);
		 startPosition = transform.position;
		 // The first target is 0.05 above the start. Update flips the target only when the ship
		 // sits exactly on one of the two turning heights.
		 goToPosition = new Vector3(startPosition[0], startPosition[1] + 0.05f, startPosition[2]);
        
    }

    // Update is called once per frame
    void Update()
    {
        // The exact float comparison relies on MoveTowards returning the target itself once it is
        // within one step. At 0.1 units per second the first leg takes 0.5 s and each full swing
        // takes 1 s.
        if(transform.position[1] == startPosition[1] - 0.05f){
			 goToPosition = new Vector3(startPosition[0], startPosition[1] + 0.05f, startPosition[2]);
		}else if(transform.position[1] == startPosition[1] + 0.05f){
			 goToPosition = new Vector3(startPosition[0], startPosition[1] - 0.05f, startPosition[2]);
		}
		transform.position = Vector3.MoveTowards(transform.position, goToPosition, 0.1f*Time.deltaTime );

		//SHOOTING
		if(!shootingDenied){
			// Level 2 gives shot speed 60. Level 0 fires every 0.3 s and any higher level every
			// 0.2 s.
			shotSpeed = (MainMenuResources.primaryWeapon * 10) + 40;
			shotType = MainMenuResources.primaryWeapon;
			if(MainMenuResources.primaryWeapon == 0){
				shootingSpeed = 0.3f;
			}else if(MainMenuResources.primaryWeapon >= 1 && MainMenuResources.primaryWeapon <= 4){
				shootingSpeed = 0.2f;
			}else if(MainMenuResources.primaryWeapon >= 5){
				shootingSpeed = 0.2f;
			}
			// Damage here equals the level itself, so level 0 gives 0 and level 2 gives 2.
			shotDMG = MainMenuResources.primaryWeapon;
			shootingCoolDown = WaitBeforeShooting();
			// Each coroutine spawns a shot and blocks this branch for shootingSpeed seconds, so
			// the ship fires one shot per cooldown while Update runs.
			StartCoroutine(shootingCoolDown);
		}
		if(!shootingDenied2){

			shotSpeed2 = (MainMenuResources.seccondaryWeapon * 10) + 40;
			shotType2 = MainMenuResources.seccondaryWeapon;
			if(MainMenuResources.seccondaryWeapon == 0){
				shootingSpeed2 = 0.3f;
			}else if(MainMenuResources.seccondaryWeapon >= 1 && MainMenuResources.seccondaryWeapon <= 4){
				shootingSpeed2 = 0.2f;
			}else if(MainMenuResources.seccondaryWeapon >= 5){
				shootingSpeed2 = 0.2f;
			}
			shotDMG2 = MainMenuResources.seccondaryWeapon;
			shootingCoolDown2 = WaitBeforeShooting2();
			StartCoroutine(shootingCoolDown2);
		}
		
    }

    private IEnumerator WaitBeforeShooting2(){
		SpawnBullets2();
		shootingDenied2 = true;
		yield return new WaitForSeconds(shootingSpeed2);
		shootingDenied2 = false;
		
	}
	private IEnumerator WaitBeforeShooting(){
		SpawnBullets();
		shootingDenied = true;
		yield return new WaitForSeconds(shootingSpeed);
		shootingDenied = false;
		
	}

	private void SpawnBullets(){
		Vector3 trailPos;
		trailPos = new Vector3(gameObject.transform.position[0] + 0.5f, gameObject.transform.position[1] - 0.25f, gameObject.transform.position[2]);
		GameObject bulletclone;
		GameObject usedCasingClone;
		bulletclone = Instantiate(bullet);
		usedCasingClone = Instantiate(usedCasing);
		usedCasingClone.transform.position = new Vector3(trailPos[0]-0.5f, trailPos[1], trailPos[2]);
		bulletclone.transform.position = trailPos;
		bulletclone.GetComponent<Projectiles>().ReceiveInfo(shotDMG, shotType, shotSpeed, gameObject);
	}
	private void SpawnBullets2(){
		Vector3 trailPos;
		trailPos = new Vector3(gameObject.transform.position[0] + 0.5f, gameObject.transform.position[1] - 0.25f, gameObject.transform.position[2]);
		GameObject bulletclone;
		GameObject usedCasingClone;
		bulletclone = Instantiate(bullet);
		usedCasingClone = Instantiate(usedCasing);
		// The secondary casing sits 0.25 lower than the primary one; both bullets start 0.5 ahead
		// of and 0.25 below the ship.
		usedCasingClone.transform.position = new Vector3(trailPos[0]-0.5f, trailPos[1]-0.25f, trailPos[2]);
		bulletclone.transform.position = trailPos;
		bulletclone.GetComponent<Projectiles>().ReceiveInfo(shotDMG2, shotType2, shotSpeed2, gameObject);
	}
}
