/*
 * Drives one background decoration drifting left. At start it rolls a category, picks a sprite and
 * a tint, and places itself at x = 9 at a random height. Each frame it moves toward a point 100
 * units further left, and star sprites pulse their alpha. It destroys itself past x = -15, or at
 * once when the roll is 99.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGOManager : MonoBehaviour
{
	/// <summary>
	/// Nine tints, all at alpha 125; SetTheColor picks one by index 1 to 9.
	/// </summary>
	Color32 color1 = new Color32(255, 255, 255, 125);
	Color32 color2 = new Color32(236, 182, 255, 125);
	Color32 color3 = new Color32(255, 182, 228, 125);
	Color32 color4 = new Color32(182, 187, 255, 125);
	Color32 color5 = new Color32(255, 182, 255, 125);
	Color32 color6 = new Color32(198, 255, 182, 125);
	Color32 color7 = new Color32(202, 249, 253, 125);
	Color32 color8 = new Color32(255, 166, 163, 125);
	Color32 color9 = new Color32(251, 236, 84, 125);
	
	int colorsAmmount = 9;
	int blinkSpeed;
	float mySpeed;
	public int spriteID;
	/// <summary>
	/// Thresholds on the 0..109 roll in Start: below 3 gives sprites 0-4, up to 6 gives sprites
	/// 5-9, up to 9 gives sprites 10-14, and up to 99 gives star sprites 15-24.
	/// </summary>
	int galaxyLimit = 3;
	int planetLimit = 6;
	int nebulaeLimit = 9;
	int starLimit = 99;

	public List<Sprite> backgroundSprites;
	public List<Sprite> backgroundSprites2;

	string thePath = "Background Objects/BackgroundObjects";
	string thePath2 = "Background Objects/backgroundNebulas";
	
	Vector3 myTarget;
	int myOpacity;
	bool increasing;
	SpriteRenderer mySpriteRenderer;

	// Start is called before the first frame update
	void Start()
	{
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		float randomY = UnityEngine.Random.Range(-4.5f, 4.5f);
		transform.position = new Vector3(9, randomY, 0);
		int startingSpeed = UnityEngine.Random.Range(1, 10);
		mySpeed = startingSpeed;
		myTarget = new Vector3(transform.position[0] - 100, transform.position[1], transform.position[2]);
		
		// The int Range excludes its top, so randTrash is 0..109; for example, 50 lands in the
		// star band and gets sprite 15..24 plus blink mode 1 or 2.
		int randTrash = UnityEngine.Random.Range(0, 110);
		if(randTrash < galaxyLimit){
			spriteID = UnityEngine.Random.Range(0, 5);
		}else if(randTrash > galaxyLimit && randTrash < planetLimit){
			spriteID = UnityEngine.Random.Range(5, 10);
		}else if(randTrash > planetLimit && randTrash < nebulaeLimit){
			spriteID = UnityEngine.Random.Range(10, 15);
			if(spriteID == 15){
				spriteID = UnityEngine.Random.Range(10, 15);
			}
		}else if(randTrash > nebulaeLimit && randTrash < starLimit){
			spriteID = UnityEngine.Random.Range(15, 25);
			int randWhichBlink = UnityEngine.Random.Range(1, 3);
			blinkSpeed = randWhichBlink;
		}else if(randTrash == 100){
			spriteID = UnityEngine.Random.Range(0, 9);
			mySpeed = UnityEngine.Random.Range(0.5f, 1.5f);
		}
		if(randTrash < starLimit){
			SetTheSprite(spriteID);
			SetTheColor(false);
		}else if(randTrash >= 100){
			spriteID = UnityEngine.Random.Range(0, 8);
			SetTheGiganticSprite(spriteID);
			SetTheColor(true);
		}else{
			SelfDestruct();
		}
	}

	void SetTheGiganticSprite(int id) {
		backgroundSprites.AddRange(Resources.LoadAll<Sprite>(thePath2));
		transform.GetComponent<SpriteRenderer>().sprite = backgroundSprites[id];
	}

	void SetTheSprite(int id) {
		backgroundSprites.AddRange(Resources.LoadAll<Sprite>(thePath));
		transform.GetComponent<SpriteRenderer>().sprite = backgroundSprites[id];
	}

	void SetTheColor(bool b){
		int randWhichColor = 0;
		// Rolls 0..9; 0 matches no case and leaves the renderer's existing color.
		randWhichColor = UnityEngine.Random.Range(0, colorsAmmount+1);
		switch (randWhichColor)
		{
			case 1:
				mySpriteRenderer.color = color1;
				break;
			case 2:
				mySpriteRenderer.color = color2;
				break;
			case 3:
				mySpriteRenderer.color = color3;
				break;
			case 4:
				mySpriteRenderer.color = color4;
				break;
			case 5:
				mySpriteRenderer.color = color5;
				break;
			case 6:
				mySpriteRenderer.color = color6;
				break;
			case 7:
				mySpriteRenderer.color = color7;
				break;
			case 8:
				mySpriteRenderer.color = color8;
				break;
			case 9:
				mySpriteRenderer.color = color9;
				break;
		}
		// Gigantic sprites keep the tint's RGB but take an alpha of 70..149.
		if(b){
			int startingOpacity = UnityEngine.Random.Range(70, 150);
			Color32 tempC = mySpriteRenderer.color;
			tempC = new Color32(tempC[0], tempC[1], tempC[2], (byte)startingOpacity);
			mySpriteRenderer.color = tempC;
		}
	}

	void Update() {
		transform.position = Vector3.MoveTowards(transform.position, myTarget, mySpeed*Time.deltaTime);

		// Mode 1 steps alpha by 1 per frame and mode 2 by 5, bouncing between 150 and 250; from
		// the starting 125, the first decrement is below 150 and flips to increasing.
		if(blinkSpeed == 1){
			Color32 tempColor = mySpriteRenderer.color;
			if(!increasing){
				tempColor[3]--;
			}else if(increasing){
				tempColor[3]++;
			}
			mySpriteRenderer.color = tempColor;
			if(tempColor[3] > 250){
				increasing = false;
			}else if(tempColor[3] < 150){
				increasing = true;
			}
		}else if(blinkSpeed == 2){
			Color32 tempColor = mySpriteRenderer.color;
			if(!increasing){
				tempColor[3]-=5;
			}else if(increasing){
				tempColor[3]+=5;
			}
			mySpriteRenderer.color = tempColor;
			if(tempColor[3] > 250){
				increasing = false;
			}else if(tempColor[3] < 150){
				increasing = true;
			}
		}
		Vector3 tempPos = transform.GetComponent<Transform>().position;
		// The object starts at x = 9 and heads for -91, so it is removed at -15, long before
		// arriving.
		if(tempPos[0] < -15) {
			SelfDestruct();
		}
	}

	void SelfDestruct() {
		Destroy(this.gameObject);
	}
}
