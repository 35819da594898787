/*
 * Drives the main menu through Play's Menu helper with a save of seven numbers, then clicks,
 * slides and presses by command and checks the shown text, the static MainMenuResources fields and
 * the PlayerPrefs save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void ShopChargesLevelPlusOneTimesTenRaisesTheLevelAndSaves()
	{
		// With 35 credits at hull 0, a level costs (0 + 1) × 10 = 10, leaving 25 and quoting 20
		// next; the second buy leaves 5, under the 10 a level-0 shield costs, so both buttons turn
		// off.
		Menu(0, 0, 0, 0, 35, 0, 0);
		Assert.Contains("Hull button: on", Do("show"));
		string shown = Do("click Hull", "show");
		Assert.Contains("Money: Credits: 25", shown);
		Assert.Contains("HullCost: Cost: 20", shown);
		Assert.Contains("HullBar bar: 0.07", shown);
		shown = Do("click Hull", "show");
		Assert.Contains("Money: Credits: 5", shown);
		Assert.Contains("Hull button: off", shown);
		Assert.Contains("Shield button: off", shown);
		Assert.Equal("{\"upgradesJ\":[0,0,0,2,5,0,0]}", PlayerPrefs.GetString("WholeSave1"));
	}

	[Fact]
	public void PurchaseIsRefusedAtTheLevelCapOrShortOfCredits()
	{
		// Hull costs 10 but only 9 credits are held, so nothing changes; with 500 credits, primary
		// at 9 and shield at 5 take no further level, and a call with 7 spends nothing.
		Menu(9, 0, 5, 0, 9, 0, 0);
		var shop = Find<MainMenuManager>("Menu");
		shop.UpgradeMyStats(1);
		Assert.Equal((0, 9), (MainMenuResources.hull, MainMenuResources.money));
		Menu(9, 0, 5, 0, 500, 0, 0);
		Assert.Contains("Primary button: on", Do("show"));
		Do("click Primary", "click Shield");
		Assert.Equal((9, 5, 500), (MainMenuResources.primaryWeapon, MainMenuResources.shield, MainMenuResources.money));
		shop.UpgradeMyStats(7);
		Assert.Equal(500, MainMenuResources.money);
	}

	[Fact]
	public void FirstRunSavesSevenZerosAndLaterRunsLoadTheSave()
	{
		// With no save the menu writes seven zeros; a save with shield 3 shows its bar at 3 of 5,
		// so 0.6.
		Menu();
		Assert.Equal("{\"upgradesJ\":[0,0,0,0,0,0,0]}", PlayerPrefs.GetString("WholeSave1"));
		Assert.Contains("Money: Credits: 0", Do("show"));
		Menu(1, 2, 3, 4, 50, 0, 0);
		string shown = Do("show");
		Assert.Contains("Money: Credits: 50", shown);
		Assert.Contains("ShieldBar bar: 0.6", shown);
	}

	[Fact]
	public void VolumeSlidersSaveAndMusicShotsAndExplosionsUseThem()
	{
		Menu();
		// Volumes start at 0.5; after 61 s the menu plays menuLoop, and moving either slider
		// stores its value in PlayerPrefs.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume"));
		Assert.Contains("MenuMusic plays menuLoop at volume 0.2", Do("wait 61", "slide music 0.2", "slide sounds 0.8", "show"));
		Assert.Equal((0.2f, 0.8f), (PlayerPrefs.GetFloat("musicVolume"), PlayerPrefs.GetFloat("soundVolume")));
		// Resetting the static volumes makes the next menu read 0.2 and 0.8 back from PlayerPrefs;
		// combat music, the gun and every explosion source then use them.
		AudioManager.musicVolume = AudioManager.soundsVolume = 0.5f;
		Menu();
		Assert.Contains("music slider: 0.2", Do("show"));
		Do("click Start", "wait 0.1", "press Return", "hold Space", "wait 0.1");
		Player.ReceiveDMG(100);
		string shown = Do("wait 0.1", "show");
		Assert.Contains("Music plays combatIntro at volume 0.2", shown);
		Assert.Contains("ThePlayer plays gunShot", shown);
		Assert.Equal(0.8f, Player.GetComponent<AudioSource>().volume);
		Assert.All(GameObject.Find("ExplosionsManager").GetComponents<AudioSource>(), s => Assert.Equal(0.8f, s.volume));
		Assert.Contains("played ExplosionsManager: bigExplosion", shown);
	}

	[Fact]
	public void StartAndEndlessOpenTheComicAndQuitEndsTheProgram()
	{
		Menu();
		// Endless stays hidden and its click does nothing until slot 6 is 1; Start opens comic
		// scene 1 with gameType 0, Endless with gameType 1.
		Assert.DoesNotContain("Endless", Do("show"));
		Do("click Endless", "click Start", "wait 0.1");
		Assert.Equal((1, 0), (Scene, MainMenuResources.gameType));
		Menu(0, 0, 0, 0, 0, 0, 1);
		Assert.Contains("Endless button: on", Do("show"));
		Do("click Endless", "wait 0.1");
		Assert.Equal((1, 1), (Scene, MainMenuResources.gameType));
		bool quit = false;
		Application.quitting += () => quit = true;
		Menu();
		Do("click Quit");
		Assert.True(quit);
	}

	[Fact]
	public void BackdropShipBobsAndFiresBothWeaponsAtTheBoughtLevels()
	{
		// Primary 3 and secondary 5 make the backdrop ship fire projectile3 and projectile5; low
		// starts above and high below the bob range, so only sampled heights set -1.05 and -0.95.
		Menu(3, 5, 0, 0, 0, 0, 0);
		Transform ship = GameObject.Find("Ship").transform;
		float low = 0, high = -2;
		var sprites = new System.Collections.Generic.HashSet<string>();
		for (int f = 0; f < 150; f++)
		{
			Host.Frame();
			low = System.Math.Min(low, ship.position.y);
			high = System.Math.Max(high, ship.position.y);
			sprites.UnionWith(Host.Active<Projectiles>().Select(p => p.GetComponent<SpriteRenderer>().sprite.name));
		}
		Assert.Equal((-1.05f, -0.95f), (low, high));
		Assert.Equal(new[] { "projectile3", "projectile5" }, sprites.OrderBy(s => s));
		Assert.Contains("seen Casing(Clone)", Do("show"));
	}

	[Fact]
	public void HintsFadeAndAnyKeyGoesOnFromTheComicAndTheCredits()
	{
		(int, int) Pulse()
		{
			// The hint's alpha is sampled over 50 frames and must pulse between 105 and 245.
			int low = 255, high = 0;
			for (int f = 0; f < 50; f++, Host.Frame())
			{
				low = System.Math.Min(low, Find<Text>("Hint").color.a);
				high = System.Math.Max(high, Find<Text>("Hint").color.a);
			}
			return (low, high);
		}
		Menu();
		Do("click Start", "wait 0.5");
		Assert.Equal((105, 245), Pulse());
		// Any key leaves comic scene 1 for combat; in credits scene 3 even a mouse button returns
		// to the menu.
		Do("press A");
		Assert.Equal(2, Scene);
		Host.Load(3);
		Do("wait 0.5");
		Assert.Equal((105, 245), Pulse());
		Do("press Mouse0");
		Assert.Equal(0, Scene);
	}
}
