/*
 * Controls the player ship during play. Each frame it moves the ship from axis input, fires two
 * weapons from limited magazines with per-shot cooldowns, sets thrust animations and a delayed
 * tilt sprite, and scales a smoke effect by remaining health. Stats come from ScoreManager's
 * statics one frame after Start. ReceiveDMG spends shield before health and starts shield
 * regeneration and a short invincibility window. When health reaches zero, GameOver(0) shows the
 * game-over screen and freezes the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Static, so other classes read it directly. Start sets it to 1 so the zero-health check in
    /// Update cannot fire before LoadPlayerStats fills in the real value.
    /// </summary>
    public static int playerHealth = 1;
	public static int maxPlayerHealth = 10;
	private bool invincible = false;
	private float invincibilityTime = 0.9f;
	private bool shieldRegenRunning = false;
    public bool theGameIsOver = false;
	public GameObject gameManager;
	public GameObject effects;
	public GameObject effectsShrapnels;
	public GameObject effectsExplosion;
	private float reload1 = 3f;
	/// <summary>
	/// Rounds left in the primary magazine; -1 marks a reload in progress and blocks both firing
	/// and starting another reload.
	/// </summary>
	public static int magazine1;
	private float reload2 = 4f;
	public static int magazine2;
    public Animator anim;
	public Animator anim2;
	private Color32 Destroyed = new Color32(92, 92, 92, 200);
	private float speed = 5f;
	private float shootingSpeed = 0.3f;
	private int shotDMG = 1;
	private float shotSpeed = 50f;
	private float shootingSpeed2 = 0.3f;
	private int shotDMG2 = 1;
	private float shotSpeed2 = 50f;
	public Sprite upShip;
	public Sprite downShip;
	public Sprite defaultShip;
	public GameObject seccondFlares;
	public static int weapon1;
	public static int weapon2;
	public static int shield;
	public static int shieldMax;
	private int shotType;
	private int shotType2;
	public GameObject bullet;
	public GameObject usedCasing;
	private bool shootingDenied = false;
	private bool shootingDenied2 = false;
	private IEnumerator shootingCoolDown;
	private IEnumerator shootingCoolDown2;
	private bool nowTilt = false;
	private bool tiltProcessing = false;
	private IEnumerator tiltchecker;
	public SpriteRenderer myRend;
    void Start()
    {
        playerHealth = 1;
        StartCoroutine(LoadPlayerStats());
    }

	private IEnumerator RegenShield(){
		shieldRegenRunning = true;
		// Integer division: shieldMax 5 gives 5/10 = 0, so each point takes 3 seconds; a shieldMax
		// from 10 to 19 would make it 2.
		yield return new WaitForSeconds(3 - (shieldMax/10));

		if(shield < shieldMax){
			shield += 1;
			// Restarts itself after each point until the shield is full, keeping
			// shieldRegenRunning true so ReceiveDMG does not start a second chain.
			StartCoroutine(RegenShield());
		}else{
			shieldRegenRunning = false;
		}
		

		
	}

	private IEnumerator LoadPlayerStats(){
		yield return new WaitForEndOfFrame();
		// Each hull level adds 2 health: hull 3 gives 10 + 6 = 16.
		maxPlayerHealth = 10 + (ScoreManager.hull * 2);
		weapon1 = ScoreManager.primaryWeapon;
		weapon2 = ScoreManager.seccondaryWeapon;
		shield = ScoreManager.shield;
		shieldMax = ScoreManager.shield;
		magazine1 = 10 + weapon1;
		magazine2 = 10 + weapon2;
		playerHealth = maxPlayerHealth;
	}

	private void PlayerShootingSounds1(){
		GetComponent<PlayerShootingAudio>().Shooting(weapon1);
	}
	private void PlayerShootingSounds2(){
		GetComponent<PlayerShootingAudio>().Shooting(weapon2);
	}
    // Update is called once per frame
    void Update()
    {
		// Smoke shows at or below 70% health, and emission rises as health drops. With max 10,
		// health 6 gives 2 per second, 4 gives 5, 2 gives 7 and 1 gives 10.
		if((playerHealth/(float)maxPlayerHealth) <= 0.7f){
			effects.SetActive(true);
			var e = effects.GetComponent<ParticleSystem>().emission;
			if((playerHealth/(float)maxPlayerHealth) <= 0.5f && (playerHealth/(float)maxPlayerHealth) > (0.3f)){
				e.rateOverTime = 5;
			}else if((playerHealth/(float)maxPlayerHealth) <= (0.3f) && (playerHealth/(float)maxPlayerHealth) > (0.1f)){
				e.rateOverTime = 7;
			}else if((playerHealth/(float)maxPlayerHealth) <= (0.1f)){
				e.rateOverTime = 10;
			}else{
				e.rateOverTime = 2;
			}
			
		}else{
			effects.SetActive(false);
		}
		if(playerHealth <= 0 && theGameIsOver == false){
			GameOver(0);
			GameObject.Find("ExplosionsManager").GetComponent<Explosions>().ExploSound(1);
		}
		
		if(playerHealth>0){
			Vector3 control = new Vector3(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"),0);
			transform.position += control *speed *Time.deltaTime;
				
			if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Mouse0)){
				// A magazine with rounds fires when the cooldown allows. An empty one (0) starts a
				// reload and calls Info(0). During a reload (-1) the key does nothing, and any
				// other negative value also starts a reload.
				if(magazine1 > 0 && magazine1 != -1){
					if(!shootingDenied){
						magazine1--;
						if(magazine1 == 0){
							gameManager.GetComponent<UIMAnager>().ShowReload(1);
						}
						
						// Shot parameters follow the weapon level: level 3 gives speed 70 and
						// damage 4. Level 0 fires every 0.3 s and any higher level every 0.2 s.
						shotSpeed = (weapon1 * 10) + 40;
						shotType = weapon1;
						if(weapon1 == 0){
							shootingSpeed = 0.3f;
						}else if(weapon1 >= 1 && weapon1 <= 4){
							shootingSpeed = 0.2f;
						}else if(weapon1 >= 5){
							shootingSpeed = 0.2f;
						}
						PlayerShootingSounds1();
						shotDMG = weapon1+1;
						shootingCoolDown = WaitBeforeShooting();
						// The coroutine spawns the bullet at once and blocks firing for
						// shootingSpeed seconds, so holding the key fires one shot per cooldown.
						StartCoroutine(shootingCoolDown);
					}
				}else if(magazine1 == 0){
					StartCoroutine(ReloadWeapons1());
					GetComponent<PlayerShootingAudio>().Info(0);
				}else if(magazine1 != -1){
					StartCoroutine(ReloadWeapons1());
				}
				
			}
			// The secondary weapon mirrors the primary, with its own magazine, cooldown and a
			// 4-second reload.
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.Mouse1)){
				if(magazine2 > 0 && magazine2 != -1){
					if(!shootingDenied2){
						magazine2--;
						if(magazine2 == 0){
							gameManager.GetComponent<UIMAnager>().ShowReload(4);
						}
						
						shotSpeed2 = (weapon2 * 10) + 40;
						shotType2 = weapon2;
						if(weapon2 == 0){
							shootingSpeed2 = 0.3f;
						}else if(weapon2 >= 1 && weapon2 <= 4){
							shootingSpeed2 = 0.2f;
						}else if(weapon2 >= 5){
							shootingSpeed2 = 0.2f;
						}
						PlayerShootingSounds2();
						shotDMG2 = weapon2+1;
						shootingCoolDown2 = WaitBeforeShooting2();
						StartCoroutine(shootingCoolDown2);
					}
				}else if(magazine2 == 0){
					StartCoroutine(ReloadWeapons2());
					GetComponent<PlayerShootingAudio>().Info(0);
				}else if(magazine2 != -1){
					StartCoroutine(ReloadWeapons2());
				}
				
			}
			
			// Left input plays the braking animation, right plays full thrust, and anything else
			// plays idle. Both animators always get the same three flags.
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)){
				anim.SetBool("Breaking", true);
				anim.SetBool("Idle", false);
				anim.SetBool("Full", false);
				anim2.SetBool("Breaking", true);
				anim2.SetBool("Idle", false);
				anim2.SetBool("Full", false);
			}else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)){
				anim.SetBool("Full", true);
				anim.SetBool("Breaking", false);
				anim.SetBool("Idle", false);
				anim2.SetBool("Full", true);
				anim2.SetBool("Breaking", false);
				anim2.SetBool("Idle", false);
			}else{
				anim.SetBool("Idle", true);
				anim.SetBool("Full", false);
				anim.SetBool("Breaking", false);
				anim2.SetBool("Idle", true);
				anim2.SetBool("Full", false);
				anim2.SetBool("Breaking", false);
			}
			
			// Up or down must be held for 0.3 s before WaitAWhile sets nowTilt and the tilted
			// sprite and extra flares appear. tiltProcessing keeps a second timer from starting.
			if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)){
				if(!nowTilt && !tiltProcessing && nowTilt == false){
					tiltchecker = WaitAWhile();
					tiltProcessing = true;
					 StartCoroutine(tiltchecker);
				}
				if(nowTilt == true){
					myRend.sprite = downShip;
					seccondFlares.SetActive(true);
				}
				
			}else if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)){
				if(!tiltProcessing && nowTilt == false){
					tiltchecker = WaitAWhile();
					tiltProcessing = true;
					 StartCoroutine(tiltchecker);
				}
				if(nowTilt == true){
					myRend.sprite = upShip;
					seccondFlares.SetActive(true);
				}
				
			}else{
				myRend.sprite = defaultShip;
				seccondFlares.SetActive(false);
			}
			// Releasing any vertical key cancels the pending timer and resets the tilt, so the 0.3
			// s delay starts over on the next press.
			if(Input.GetKeyUp(KeyCode.W) ||Input.GetKeyUp(KeyCode.UpArrow) ||Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S)){
				if(tiltchecker != null)
					StopCoroutine(tiltchecker);
				tiltProcessing = false;
				nowTilt = false;
			}
		}
		// Both keys must go down in the same frame. InvincibleFor reads invincibilityTime before
		// the assignment below, so this window lasts the previous value and later hits give 10000
		// seconds.
		if(Input.GetKeyDown(KeyCode.E) && Input.GetKeyDown(KeyCode.G)){
			playerHealth = maxPlayerHealth;
			StartCoroutine(InvincibleFor());
			invincibilityTime = 10000f;
		}
    }
	private IEnumerator ReloadWeapons1(){
		gameManager.GetComponent<UIMAnager>().ShowReload(3);
		// Set before the wait, so Update neither fires nor queues another reload in the meantime.
		magazine1 = -1;
		yield return new WaitForSeconds(reload1);
		magazine1 = 10 + weapon1;
		gameManager.GetComponent<UIMAnager>().ShowReload(2);
	}
	private IEnumerator ReloadWeapons2(){
		
		
		gameManager.GetComponent<UIMAnager>().ShowReload(6);
		magazine2 = -1;
		yield return new WaitForSeconds(reload2);
		magazine2 = 10 + weapon2;
		gameManager.GetComponent<UIMAnager>().ShowReload(5);
	}
	private IEnumerator WaitAWhile(){
		yield return new WaitForSeconds(0.3f);
		nowTilt = true;
	}
	private IEnumerator WaitBeforeShooting(){
		SpawnBullets();
		shootingDenied = true;
		yield return new WaitForSeconds(shootingSpeed);
		shootingDenied = false;
		
	}
	private IEnumerator WaitBeforeShooting2(){
		SpawnBullets2();
		shootingDenied2 = true;
		yield return new WaitForSeconds(shootingSpeed2);
		shootingDenied2 = false;
		
	}

	private void SpawnBullets(){
		Vector3 trailPos;
			// The bullet spawns 0.5 ahead of and 0.25 below the ship centre; the casing drops at
			// the ship's own x.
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
		usedCasingClone.transform.position = new Vector3(trailPos[0]-0.5f, trailPos[1]-0.25f, trailPos[2]);
		bulletclone.transform.position = trailPos;
		bulletclone.GetComponent<Projectiles>().ReceiveInfo(shotDMG2, shotType2, shotSpeed2, gameObject);
	}
	/// <summary>
	/// i 0 is destruction and runs only once, guarded by theGameIsOver. i 1 marks the story beaten
	/// when gameType is 0, does nothing extra for 1, and ends the game for other types. Every call,
	/// whatever i, ends by making the body kinematic.
	/// </summary>
	public void GameOver(int i){
		switch (i)
		{
			case 0:
			if(theGameIsOver == false){
				effectsShrapnels.SetActive(true);
				effectsExplosion.SetActive(true);
				
				GameObject.Find("GameManager").GetComponent<UIMAnager>().ShowMeGameOver();
				gameManager.GetComponent<ScoreManager>().PlayerDoneShake(2, 0.2f);
				myRend.color = Destroyed;
				anim.SetBool("Idle", false);
				anim.SetBool("Full", false);
				anim.SetBool("Breaking", false);
				anim2.SetBool("Idle", false);
				anim2.SetBool("Full", false);
				anim2.SetBool("Breaking", false);
				gameManager.GetComponent<ScoreManager>().GameOver();
				myRend.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
				theGameIsOver = true;
			}
				break;
			case 1 : 
				switch (ScoreManager.gameType)
				{
					case 0 :
						// IntercomManager already paid the won story out at line 21.
						ScoreManager.storyBeaten = 1;
						myRend.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
						break;
					case 1 :
						break;
					default :
						myRend.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
						gameManager.GetComponent<ScoreManager>().GameOver();
						break;
				}
				break;
		}
		myRend.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		
	}


    public void ReceiveDMG(int receivedDMG){
        if(!invincible){
            // Any hit while the shield is above zero goes wholly to the shield, which can drop
            // below zero. Health takes hits only once the shield is at or below zero.
            if(shield > 0){
				shield -= receivedDMG;
			}else{
				playerHealth -= receivedDMG;
			}
        	if(shield < shieldMax && shieldRegenRunning == false)
			{
				StartCoroutine(RegenShield());
			}
			// Each accepted hit opens an invincibility window of invincibilityTime seconds, 0.9 by
			// default, during which further hits are ignored.
			StartCoroutine(InvincibleFor());
        }
    }


    private IEnumerator InvincibleFor(){
        invincible = true;
		yield return new WaitForSeconds(invincibilityTime);
        invincible = false;
	}

    public void MoveBack(){
        // Returns the ship to the origin on x and y, keeping its z.
        gameObject.transform.position = new Vector3(0,0, gameObject.transform.position[2]);
    }
}
