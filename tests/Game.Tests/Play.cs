// Starts each test from a fresh save, a fixed seed and no keys held, and drives the scenes that
// example/ builds with example/'s own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	static Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json"));
		Scenes.Register();
	}

	protected Play()
	{
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Host.Release(Enum.GetValues<KeyCode>());
		// As at a fresh start of the program.
		IntercomManager.waitBeforeStart = 1.5f;
		MainMenuResources.primaryWeapon = MainMenuResources.seccondaryWeapon = MainMenuResources.shield = MainMenuResources.hull = 0;
		MainMenuResources.money = MainMenuResources.gameType = MainMenuResources.storyBeaten = 0;
	}

	/// <summary>Loads the menu over a save: primary, secondary, shield, hull, money, game type, story beaten.</summary>
	protected static void Menu(params int[] save)
	{
		if (save.Length > 0) PlayerPrefs.SetString("WholeSave1", "{\"upgradesJ\":[" + string.Join(",", save) + "]}");
		Host.Load(0);
		Host.Frame();
	}

	/// <summary>From the menu's Start or Endless button through the comic into combat.</summary>
	protected static void Combat(string button, params int[] save)
	{
		Menu(save);
		Do("click " + button, "wait 0.1", "press Return", "wait 0.1");
		Assert.Equal(2, Scene);
	}

	protected static string Do(params string[] commands) => string.Concat(commands.Select(Program.Do));
	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	protected static PlayerController Player => Find<PlayerController>("ThePlayer");
	/// <summary>A slot of the saved progress.</summary>
	protected static int Saved(int slot) =>
		System.Text.Json.JsonDocument.Parse(PlayerPrefs.GetString("WholeSave1")).RootElement.GetProperty("upgradesJ")[slot].GetInt32();

	protected static int Scene => SceneManager.GetActiveScene().buildIndex;
	protected static List<FoeController> Foes => Host.Active<FoeController>().ToList();

	/// <summary>Spawns foe id as EnemiesSpawner does.</summary>
	protected static FoeController Spawn(int id)
	{
		var foe = UnityEngine.Object.Instantiate(Find<EnemiesSpawner>("GameManager").foe).GetComponent<FoeController>();
		foe.ReceiveAllInfo(id);
		return foe;
	}

	/// <summary>Holds both triggers and lines the ship up with the nearest live foe ahead, frame by frame.</summary>
	protected static void Fight(float seconds, Func<bool> done)
	{
		Host.Hold(KeyCode.Space, KeyCode.LeftControl);
		for (int f = 0; f < seconds / Host.step && !done(); f++)
		{
			Vector3 ship = GameObject.Find("ThePlayer").transform.position;
			FoeController foe = Foes.Where(c => !c.GetComponent<BoxCollider2D>().isTrigger && c.transform.position.x > ship.x + 1)
				.OrderBy(c => c.transform.position.x).FirstOrDefault();
			float dy = foe == null ? 0 : foe.transform.position.y - (ship.y - 0.25f);
			Host.Release(KeyCode.W, KeyCode.S);
			if (Math.Abs(dy) > 0.1f) Host.Hold(dy > 0 ? KeyCode.W : KeyCode.S);
			Host.Frame();
		}
		Host.Release(KeyCode.Space, KeyCode.LeftControl, KeyCode.W, KeyCode.S);
	}
}
