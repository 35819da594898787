/*
 * Runs the upgrade shop: every frame it redraws four upgrade bars, four prices and the credit
 * count from MainMenuResources' static fields, and enables only the buy buttons the player can
 * afford. UpgradeMyStats loads the save, spends credits on one upgrade and saves again. The start
 * methods set the game type, save, then load the next scene. Saving and loading go through a
 * MainMenuResources component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	public Image hullrBar;
	public Image primaryWeaponBar;
	public Image seccondaryWeaponBar;
	public Image shieldBar;
	public Text money;
	public Text hullPrice;
	public Text primaryWeaponPrice;
	public Text seccondaryWeaponPrice;
	public Text shieldPrice;
	public GameObject hullButton;
	public GameObject primaryWeaponButton;
	public GameObject seccondaryWeaponButton;
	public GameObject sheildButton;
	public GameObject endlessButton;

	public float ammount;

	/// <summary>
	/// Price step: the next level costs (current level + 1) * basePrice, so a hull at level 3 costs
	/// 40 credits.
	/// </summary>
	private int basePrice = 10;

	public void StartTheGame(){
		
		MainMenuResources.gameType = 0;
		SaveStuff();
		// Loads the scene at the next build index, so the game scene must follow the menu in the
		// build settings.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
	public void StartTheGameEndless(){
		
		MainMenuResources.gameType = 1;
		SaveStuff();
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
	public void QuitGame(){
		Application.Quit();
	}
    // Update is called once per frame
    void Update()
    {
		// The endless-mode button is shown only when the saved storyBeaten flag is exactly 1.
		if(MainMenuResources.storyBeaten == 1){
			endlessButton.SetActive(true);
		}else{
			endlessButton.SetActive(false);
		}
		// Each fill ratio is level over maximum, with a float cast to avoid integer division; hull
		// 3 of 15 gives 0.2.
		ammount = MainMenuResources.hull/(float)MainMenuResources.hullMax;
		hullrBar.fillAmount = ammount;
		ammount = MainMenuResources.primaryWeapon/(float)MainMenuResources.primaryWeaponMax;
		primaryWeaponBar.fillAmount = ammount;
		ammount = MainMenuResources.seccondaryWeapon/(float)MainMenuResources.seccondaryWeaponMax;
		seccondaryWeaponBar.fillAmount = ammount;
		ammount = MainMenuResources.shield/(float)MainMenuResources.shieldMax;
		shieldBar.fillAmount = ammount;
		hullPrice.text = "Cost: " + (MainMenuResources.hull + 1) * basePrice;
		primaryWeaponPrice.text = "Cost: " + (MainMenuResources.primaryWeapon + 1) * basePrice;
		seccondaryWeaponPrice.text = "Cost: " + (MainMenuResources.seccondaryWeapon + 1) * basePrice;
		shieldPrice.text = "Cost: " + (MainMenuResources.shield + 1) * basePrice;
		
		money.text = "Credits: " + MainMenuResources.money;

		// Only affordability is tested here; the level cap is enforced in UpgradeMyStats.
		if(MainMenuResources.money >= (MainMenuResources.hull + 1) * basePrice)
			hullButton.GetComponent<Button>().interactable = true;
		else
			hullButton.GetComponent<Button>().interactable = false;
		if(MainMenuResources.money >= (MainMenuResources.primaryWeapon + 1) * basePrice)
			primaryWeaponButton.GetComponent<Button>().interactable = true;
		else
			primaryWeaponButton.GetComponent<Button>().interactable = false;
		if(MainMenuResources.money >= (MainMenuResources.seccondaryWeapon + 1) * basePrice)
			seccondaryWeaponButton.GetComponent<Button>().interactable = true;
		else
			seccondaryWeaponButton.GetComponent<Button>().interactable = false;
		if(MainMenuResources.money >= (MainMenuResources.shield + 1) * basePrice)
			sheildButton.GetComponent<Button>().interactable = true;
		else
			sheildButton.GetComponent<Button>().interactable = false;
    }

	public void UpgradeMyStats(int i){
		// Reloads the saved values first, so the purchase works on the stored state.
		GetComponent<MainMenuResources>().SaveOrLoad(true);
		// i picks the upgrade: 1 hull, 2 primary weapon, 3 secondary weapon, 4 shield. Any other
		// value buys nothing but still saves.
		switch (i)
		{
			//HIT POINTS
			case 1 : 
				// With 50 credits and hull 2 the price is 30, leaving 20 credits and hull 3. Too
				// few credits, or a level already at its cap, changes nothing.
				if(MainMenuResources.money >= (MainMenuResources.hull + 1) * basePrice && MainMenuResources.hull < MainMenuResources.hullMax){
					MainMenuResources.money -= (MainMenuResources.hull + 1) * basePrice;
				MainMenuResources.hull++;
				}
				
				break;
			//PRIMARY WEAPON
			case 2 : 
				if(MainMenuResources.money >= (MainMenuResources.primaryWeapon + 1) * basePrice && MainMenuResources.primaryWeapon < MainMenuResources.primaryWeaponMax){
					MainMenuResources.money -= (MainMenuResources.primaryWeapon + 1) * basePrice;
				MainMenuResources.primaryWeapon++;
				}
				
				break;
			//SECCONDARY WEAPON
			case 3 : 
				if(MainMenuResources.money >= (MainMenuResources.seccondaryWeapon + 1) * basePrice && MainMenuResources.seccondaryWeapon < MainMenuResources.seccondaryWeaponMax){
					MainMenuResources.money -= (MainMenuResources.seccondaryWeapon + 1) * basePrice;
				MainMenuResources.seccondaryWeapon++;
				}
				
				break;
			//SHIELD
			case 4 : 
				if(MainMenuResources.money >= (MainMenuResources.shield + 1) * basePrice && MainMenuResources.shield < MainMenuResources.shieldMax){
					MainMenuResources.money -= (MainMenuResources.shield + 1) * basePrice;
				MainMenuResources.shield++;
				}
				
				break;
		}
		SaveStuff();
	}

	private void SaveStuff(){
		GetComponent<MainMenuResources>().SaveOrLoad(false);
	}
}
