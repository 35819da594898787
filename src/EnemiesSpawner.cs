/*
 * Spawns enemies on a random 0.5 to 2 second rhythm, driven by mode codes sent to SpawningEnemies.
 * Normal spawning loops while the spawn flag is set, and boss codes clear the flag and drop one
 * boss. Endless mode loops without checking the flag and adds a random boss each time the score
 * reaches a new multiple of 250. Foe IDs come from score bands, and each spawned object is set up
 * through FoeController.ReceiveAllInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemiesSpawner : MonoBehaviour
{
	public static bool endlessInProgress;
	public int stage1Limit;
	public int stage2Limit = 250;
	public int stage3Limit = 500;
	public int stage4Limit = 750;
	public int stage5Limit = 1000;
	public GameObject foe;
	public GameObject boss;
	int counter;
	IEnumerator spawnCooldown;
	bool spawn;
	bool crrunning;
	int lastBossScore;
	
	void Start()
	{
		endlessInProgress = false;
		stage1Limit = 0;
		stage2Limit = 250;
		stage3Limit = 500;
		stage4Limit = 750;
		stage5Limit = 1000;
		spawnCooldown = WaitBeforeSpawning();
	}

	void Update() {
	}

	/// <summary>
	/// Code 0 only clears the flag, so a wait already running ends without spawning and the loop
	/// stops; boss codes pass IDs 4, 9, 14, 19 or 24.
	/// </summary>
	public void SpawningEnemies(int i) {
		switch (i)
		{
			case 0:
				spawn = false;
				break;
			
			case 1:
				spawn = true;
				StartCoroutine(WaitBeforeSpawning());
				break;
			
			case 2:	// mini boss 1
				spawn = false;
				SpawnBoss(4);
				break;
			
			case 3:	// mini boss 2
				spawn = false;
				SpawnBoss(9);
				break;
			
			case 4:	// mini boss 3
				spawn = false;
				SpawnBoss(14);
				break;
			
			case 5:	// mini boss 4
				spawn = false;
				SpawnBoss(19);
				break;
			
			case 6:	// mini boss 5
				spawn = false;
				SpawnBoss(24);
				break;
			case 7:	// endles mode
				spawn = true;
				StartCoroutine(WaitBeforeSpawningEndless());
				break;
		}
	}

	bool IsThisInteger(float myFloat) {
		return Mathf.Approximately(myFloat, Mathf.RoundToInt(myFloat));
	}

	IEnumerator WaitBeforeSpawningEndless() {
		endlessInProgress = true;
		float randCD = UnityEngine.Random.Range(0.5f, 2f);
		yield return new WaitForSeconds(randCD);
		float proportionIndexBoss;
		// A boss comes up once when the score is an exact multiple of 250, e.g. 500 / 250 = 2.
		proportionIndexBoss = ScoreManager.Score / 250f;
		SpawnFoe();
		// lastBossScore blocks a second boss while the score stays the same, such as several
		// cycles spent at 500.
		if(IsThisInteger(proportionIndexBoss) && ScoreManager.Score != 0 && ScoreManager.Score != lastBossScore){
			lastBossScore = ScoreManager.Score;
			// Maps 0..4 onto the five boss IDs.
			int randBoss = UnityEngine.Random.Range(0, 5);
			switch (randBoss)
			{
				case 0:
					randBoss = 4;
					break;
				case 1:
					randBoss = 9;
					break;
				case 2:
					randBoss = 14;
					break;
				case 3:
					randBoss = 19;
					break;
				case 4:
					randBoss = 24;
					break;
			}
			SpawnBoss(randBoss);
		}else{
			SpawnFoe();
		}
		StartCoroutine(WaitBeforeSpawningEndless());
	}

	IEnumerator WaitBeforeSpawning() {
		crrunning = true;
		float randCD = UnityEngine.Random.Range(0.5f, 2f);
		yield return new WaitForSeconds(randCD);
		if(spawn) SpawnFoe();
		crrunning = false;
		if(spawn && !crrunning) {
			StartCoroutine(WaitBeforeSpawning());
		}
	}

	void SpawnBoss(int i) {
		GameObject enemyObject = Instantiate(boss);
		enemyObject.GetComponent<FoeController>().ReceiveAllInfo(i);
	}

	void SpawnFoe() {
		int randEnemy = 0;
		// Strict comparisons leave scores of exactly 0, 250, 500, 750 or 1000 with ID 0. A score
		// of 300 gives IDs 5..8, because Range excludes 9, so boss IDs are never picked here.
		if(ScoreManager.Score > stage1Limit && ScoreManager.Score < stage2Limit){
			randEnemy = UnityEngine.Random.Range(0, 4);
		} else if(ScoreManager.Score > stage2Limit && ScoreManager.Score < stage3Limit){
			randEnemy = UnityEngine.Random.Range(5, 9);
		} else if(ScoreManager.Score > stage3Limit && ScoreManager.Score < stage4Limit){
			randEnemy = UnityEngine.Random.Range(10, 14);
		} else if(ScoreManager.Score > stage4Limit && ScoreManager.Score < stage5Limit){
			randEnemy = UnityEngine.Random.Range(15, 19);
		} else if(ScoreManager.Score > stage5Limit){
			randEnemy = UnityEngine.Random.Range(20, 24);
		}
		GameObject enemyObject = Instantiate(foe);
		enemyObject.GetComponent<FoeController>().ReceiveAllInfo(randEnemy);
		counter++;
		if(counter > 4) counter = 0;
	}
}
