using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGObjects : MonoBehaviour
{
	public float waitForSecconds = 0.1f;
	public int spawnTrashold = 75;
	public GameObject bgObject;

	// Start is called before the first frame update
	void Start()
    {
		StartCoroutine(delaybetweenSpawns());
	}

	/// <summary>
	/// Every 0.1 s, a roll of 76 to 99 out of 0 to 99 spawns one object, about a 24% chance.
	/// </summary>
	IEnumerator delaybetweenSpawns(){
		int randSpawn = UnityEngine.Random.Range(0, 100);
		if(randSpawn > spawnTrashold){
			SpawnBGO();
		}
		yield return new WaitForSeconds(waitForSecconds);
		StartCoroutine(delaybetweenSpawns());
	}

    // Update is called once per frame
    void Update()
    {
    }

	void SpawnBGO() {
		Instantiate(bgObject);
	}
}
