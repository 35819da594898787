/*
 * Persists seven upgrade and progress values as one JSON-serialised list of ints under a single
 * PlayerPrefs key, and exposes them as static fields shared with the menu and the game. Start
 * loads an existing save, or seeds seven zeros and writes them. Save always ends by loading back
 * what it wrote.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuResources : MonoBehaviour
{
    
	List<int> upgrades = new List<int>();
	public static int primaryWeapon;
	public static int primaryWeaponMax = 9;
	public static int seccondaryWeapon;
	public static int seccondaryWeaponMax = 7;
	public static int shield;
	public static int shieldMax = 5;
	public static int hull;
	public static int hullMax = 15;
	public static int money;
 
	private class SaveMyData{
		public List<int> upgradesJ = new List<int>();
	}
	// Start is called before the first frame update
	void Start()
    {
		if(PlayerPrefs.HasKey("WholeSave1")){
			SaveOrLoad(true);
		}else{
			CheckForData();
			SaveOrLoad(false);
		}
    }
	/// <summary>
	/// Seeds the seven slots that Save indexes into; without them the first Save would throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	void CheckForData(){
		upgrades.Add(0);
		upgrades.Add(0);
		upgrades.Add(0);
		upgrades.Add(0);
		upgrades.Add(0);
		upgrades.Add(0);
		upgrades.Add(0);
	}
    public void SaveOrLoad(bool b){
		if(b){
			Load();
		}else if(!b){
			Save();
		}
	}
	void Save(){
		// The slot order here must match Load exactly, since values are stored by index only.
		upgrades[0] = primaryWeapon;
		upgrades[1] = seccondaryWeapon;
		upgrades[2] = shield;
		upgrades[3] = hull;
		upgrades[4] = money;
		upgrades[5] = gameType;
		upgrades[6] = storyBeaten;
		SaveMyData saveData = new SaveMyData(){upgradesJ = upgrades};
		string json = JsonUtility.ToJson(saveData);
		PlayerPrefs.SetString("WholeSave1",json);
		SaveOrLoad(true);
	}
	void Load(){
		SaveMyData saveData = JsonUtility.FromJson<SaveMyData>(PlayerPrefs.GetString("WholeSave1"));
		upgrades = saveData.upgradesJ;
		primaryWeapon = upgrades[0];
		seccondaryWeapon = upgrades[1];
		shield = upgrades[2];
		hull = upgrades[3];
		money = upgrades[4];
		gameType = upgrades[5];
		storyBeaten = upgrades[6];
	}

	public static int gameType = 0;
	public static int storyBeaten = 0;
}
