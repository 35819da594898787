/*
 * Runs one enemy ship from spawn to removal. ReceiveAllInfo is called right after Instantiate, so
 * it runs before Start. It places the ship, loads stats from a JSON resource named by the ID,
 * picks the sprite and sets behaviour flags. Update moves the ship and shows smoke by remaining
 * health. GotDestroyed only turns the ship into a spinning wreck; points come later, in
 * CheckForLethalDMG, once the wreck leaves the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoeController : MonoBehaviour
{
	Color32 Destroyed = new Color32(92, 92, 92, 200);
	List<float> statsMainList = new List<float>();
	public GameObject theSprite;
	GameObject gameManager;
	public GameObject effectsShrapnels;
	public GameObject effectsExplosion;
	public GameObject effects;
	public Animator anim;
	bool rammed;
	bool wrecked;
	bool shootingDenied;
	public int myID;
	Vector3 myCords;
	/// <summary>
	/// The shape JsonUtility fills: statsMain holds HP, speed, damage and shooter type, in the
	/// order SetStats reads them.
	/// </summary>
	private class SaveMyData
    {
        public List<float> statsMain = new List<float>();
    }
	private string s;
	public int myHP;
	public int myMaxHp;
	public int mySpeed;
	public int myDMG;
	public int myType;
	public GameObject mySprite;
	public GameObject EnemyBullet;
	GameObject player;
	Transform playerTransform;
	public List<Sprite> enemiesSprites;
	Vector3 myTarget;
	bool boss;
	bool inteligent;
	bool kamikadze;

    public void ReceiveAllInfo(int id)
    {
		float randomY = UnityEngine.Random.Range(-4.5f, 4.5f);
		transform.position = new Vector3(9, randomY, 0);
		myID = id;
		LoadCharStats();
		SetSprites();
		// IDs 4, 9, 14, 19 and 24 are bosses and also chase the player.
		if(myID == 4 || myID == 9 || myID == 14 || myID == 19 || myID == 24){
			boss = true;
		}
		if(myID == 4 || myID == 9 || myID == 14 || myID == 19 || myID == 24){
			inteligent = true;
		}
		if(myID == 9 || myID == 13 || myID == 16 || myID == 18 || myID == 22 || myID == 23){
			kamikadze = true;
		}
		anim.SetBool("Full", true);
		anim.SetBool("Breaking", false);
		anim.SetBool("Idle", false);
	}

	void Start()
	{
		gameManager = GameObject.Find("GameManager");
		player = GameObject.Find("ThePlayer");
		// Uses the position ReceiveAllInfo already set and aims 100 units left along the same row.
		myTarget = new Vector3(transform.position[0]-100, transform.position[1], transform.position[2]);
	}

	void SetSprites() {
		string thePath = "EnemiesSkins/enemies";
		enemiesSprites.AddRange(Resources.LoadAll<Sprite>(thePath));
		mySprite.GetComponent<SpriteRenderer>().sprite = enemiesSprites[myID];
	}

	void SetStats() {
		myHP = (int)statsMainList[0];
		myMaxHp = (int)statsMainList[0];
		mySpeed = (int)statsMainList[1];
		myDMG = (int)statsMainList[2];
		myType = (int)statsMainList[3];
		GetMoving();
	}

	void GetMoving() {
		if(myType != 0) {
			StartCoroutine(WaitBeforeShooting());
		}
	}

	/// <summary>
	/// Fires immediately, then again after 0.1 to 3 seconds, until the foe is destroyed.
	/// </summary>
	IEnumerator WaitBeforeShooting() {
		SpawnBullets();
		float randTime = UnityEngine.Random.Range(0.1f, 3f);
		shootingDenied = true;
		yield return new WaitForSeconds(randTime);
		shootingDenied = false;
		// A wait already running still finishes, but no further shot follows once the ship is
		// wrecked.
		if(!wrecked) StartCoroutine(WaitBeforeShooting());
	}

	void SpawnBullets() {
		Vector3 tempVector;
		tempVector = new Vector3(gameObject.transform.position[0] - 0.5f, gameObject.transform.position[1]- 0.05f, gameObject.transform.position[2]);
		GameObject enemyShot = Instantiate(EnemyBullet);
		enemyShot.transform.position = tempVector;
		enemyShot.GetComponent<EnemyProjectiles>().ReceiveInfo(myDMG, this.gameObject);
	}

	void Update() {
		// Smoke starts at 70% health. For example, 30 of 100 HP is 0.3, in the 0.1..0.3 band,
		// giving 7 particles per second; 60 of 100 gives 2.
		if((float)myHP / myMaxHp <= 0.7f){
			effects.SetActive(true);
			ParticleSystem.EmissionModule emission = effects.GetComponent<ParticleSystem>().emission;
			if((float)myHP / myMaxHp <= 0.5f && (float)myHP / myMaxHp > 0.3f){
				emission.rateOverTime = 5;
			}else if((float)myHP / myMaxHp <= 0.3f && (float)myHP / myMaxHp > 0.1f){
				emission.rateOverTime = 7;
			}else if((float)myHP / myMaxHp <= 0.1f){
				emission.rateOverTime = 10;
			}else{
				emission.rateOverTime = 2;
			}
		}
		// Chasing ships re-aim every frame at a point 5 units right of the player, on his row.
		if(inteligent){
			myTarget = new Vector3(GameObject.Find("ThePlayer").GetComponent<Transform>().position[0]+5, GameObject.Find("ThePlayer").GetComponent<Transform>().position[1], 0);
		}
		// Kamikaze ships keep their far-left x target and follow only the player's height.
		if(kamikadze){
			myTarget = new Vector3(myTarget[0], GameObject.Find("ThePlayer").GetComponent<Transform>().position[1], 0);
		}
		transform.position = Vector3.MoveTowards(transform.position, myTarget, mySpeed*Time.deltaTime);
		// Past x = -10 or below y = -15, HP is forced to 0 so that CheckForLethalDMG removes the
		// ship; it is that check's only caller.
		if(transform.position[0] < -10){
			myHP=0;
			CheckForLethalDMG();
		}else if(transform.position[1] < -15){
			myHP=0;
			CheckForLethalDMG();
		}
	}

	public void LoadCharStats(){
		TextAsset dataToLoad = (TextAsset)Resources.Load("EnemiesStats/"+myID, typeof(TextAsset));
		s = dataToLoad.text;
		SaveMyData dataAsJson = JsonUtility.FromJson<SaveMyData>(s);
		statsMainList = dataAsJson.statsMain;
		SetStats();
	}

	public void Rammed()
	{
        // Bosses ignore ramming, and the rammed flag makes repeat calls do nothing.
        if (!boss && !rammed)
        {
			myHP = 0;
			rammed = true;
			GotDestroyed();
		}
    }

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.name.Contains("Bullet")){
			// Player shots are told apart from enemy shots by object name; the shot is destroyed
			// and its dMG is subtracted.
			if(!col.gameObject.name.Contains("EnemyBullet")){
				int gettingDMG = 0;
				gettingDMG = col.gameObject.GetComponent<Projectiles>().dMG;
				Destroy(col.gameObject);
				myHP = myHP-gettingDMG;
				if(myHP <= 0){
					GotDestroyed();
				}
			}
		}
	}

	void GotDestroyed() {
		effectsShrapnels.SetActive(true);
		effectsExplosion.SetActive(true);
		Rigidbody2D tempBody = gameObject.GetComponent<Rigidbody2D>();
		tempBody.freezeRotation = false;
        tempBody.constraints = RigidbodyConstraints2D.None;
        tempBody.AddTorque(10f);
        tempBody.AddForce(transform.right * 10f);
		wrecked = true;
        anim.SetBool("Full", false);
        anim.SetBool("Breaking", false);
        anim.SetBool("Idle", false);
		// A trigger collider gets no more OnCollisionEnter2D calls, so a wreck takes no further
		// bullet hits.
		GetComponent<BoxCollider2D>().isTrigger = true;
		if(boss){
			gameManager.GetComponent<ScoreManager>().ShakeTheCam(1);
			GameObject.Find("ExplosionsManager").GetComponent<Explosions>().ExploSound(1);
		}else{
			gameManager.GetComponent<ScoreManager>().ShakeTheCam(0.5f);
			GameObject.Find("ExplosionsManager").GetComponent<Explosions>().ExploSound(0);
		}
		theSprite.GetComponent<SpriteRenderer>().color = Destroyed;
	}

	void CheckForLethalDMG(){
		if(myHP < 1){
			if(myID == 4 || myID == 9 || myID == 14 || myID == 19 || myID == 24){
				IntercomManager.waitBeforeStart = 0;
				ScoreManager.moneyInstance += 100;
			}
			// Ships that leave undamaged, or after the player has died, give nothing; a wreck
			// gives 1 money and 10 score.
			if((rammed && PlayerController.playerHealth > 0) || (wrecked && PlayerController.playerHealth > 0)) {
				ScoreManager.moneyInstance ++;
				ScoreManager.Score += 10;
			}
			Destroy(this.gameObject);
		}
	}
}
