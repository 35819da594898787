/*
 * Drives combat through the Play helpers: each method enters combat from the menu with a chosen
 * save, acts through held keys, waits and direct calls such as ReceiveDMG, Rammed or Spawn, then
 * reads results from the text that "show" returns or from static fields on PlayerController,
 * ScoreManager and IntercomManager. Save arguments follow Play.Menu's order, so a 2 in the first
 * slot raises the primary weapon and a 2 in the third raises the shield. Play resets prefs and
 * MainMenuResources but not ScoreManager, so methods set Score themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
	/// <summary>
	/// Clones the bullet that the spawner's foe template carries, puts it dx units right of the
	/// ship and gives it the damage with a null second argument.
	/// </summary>
	static GameObject EnemyShot(int damage, float dx)
	{
		GameObject shot = Object.Instantiate(Find<EnemiesSpawner>("GameManager").foe.GetComponent<FoeController>().EnemyBullet);
		shot.transform.position = GameObject.Find("ThePlayer").transform.position + new Vector3(dx, 0, 0);
		shot.GetComponent<EnemyProjectiles>().ReceiveInfo(damage, null);
		return shot;
	}

	[Fact]
	public void AxesMoveTheShipTriggersFireFromTwoMagazinesWhichReloadAndTiltWaits()
	{
		Combat("Start", 2, 0, 0, 0, 0, 0, 0);
		Transform ship = GameObject.Find("ThePlayer").transform;
		Do("hold D W", "wait 0.2");
		Assert.Equal((-5f, 1f), ((float)System.Math.Round(ship.position.x, 3), (float)System.Math.Round(ship.position.y, 3)));
		// The sprite stays "ship" through the first 0.2 s of climbing and only then turns
		// "shipUp".
		Assert.Equal("ship", Player.myRend.sprite.name);
		Do("wait 0.2");
		Assert.Equal("shipUp", Player.myRend.sprite.name);
		string shown = Do("release D W", "hold Space LeftControl", "wait 0.1", "release Space LeftControl", "show");
		// Each trigger fired once; with a 12-round first magazine, 11 of 12 left shows as 0.92.
		Assert.Contains("Ammo1 bar: 0.92", shown);
		Assert.Contains("Ammo2 bar: 0.9", shown);
		Assert.Contains("seen Bullet(Clone) x2", shown);
		Assert.Contains("seen Casing(Clone) x2", shown);
		Assert.Contains("played ThePlayer: gunShot", shown);
		Do("hold Space");
		while (PlayerController.magazine1 > 0) Host.Frame();
		Assert.Contains("Mag1: FIRE TO RELOAD!", Do("release Space", "show"));
		// A fresh press on an empty magazine starts the reload and plays reloadInfo exactly once.
		shown = Do("press Space", "show");
		Assert.Contains("Mag1: RELOADING...", shown);
		Assert.Contains("played ThePlayer: reloadInfo x1", shown);
		// Holding the trigger for 2.9 s keeps magazine1 at -1; the refill to 12 comes within 0.2 s
		// of release.
		Do("hold Space", "wait 2.9");
		Assert.Equal(-1, PlayerController.magazine1);
		Do("release Space", "wait 0.2");
		Assert.Equal(12, PlayerController.magazine1);
		Assert.DoesNotContain("Mag1", Do("show"));
		Assert.Empty(Host.Active<Casings>());
	}

	[Fact]
	public void EAndGTogetherRestoreHealthAndLaterHitsGiveLongInvincibility()
	{
		Combat("Start");
		// Health 10 minus 4 leaves 6; E and G in separate presses restore nothing, only both in
		// one press refill to 10.
		Player.ReceiveDMG(4);
		Do("wait 1", "press E", "press G");
		Assert.Equal(6, PlayerController.playerHealth);
		Do("press E G");
		Assert.Equal(10, PlayerController.playerHealth);
		// After healing, a hit of 1 leaves 9, and a hit of 5 thirty seconds later still changes
		// nothing.
		Do("wait 1");
		Player.ReceiveDMG(1);
		Do("wait 30");
		Player.ReceiveDMG(5);
		Assert.Equal(9, PlayerController.playerHealth);
	}

	[Fact]
	public void FoesSpawnByStageShootAreDestroyedWithSoundAndShakeAndPayWhenTheWreckLeaves()
	{
		// Endless needs save slot 6 set; at score 100 every foe id is 0 to 3.
		Combat("Endless", 0, 0, 0, 0, 0, 0, 1);
		ScoreManager.Score = 100;
		// A foe whose collider has turned into a trigger is a wreck: no HP left and its explosion
		// shown.
		Fight(30, () => Foes.Any(f => f.GetComponent<BoxCollider2D>().isTrigger));
		FoeController wreck = Foes.First(f => f.GetComponent<BoxCollider2D>().isTrigger);
		Assert.All(Foes, f => Assert.InRange(f.myID, 0, 3));
		Assert.True(wreck.myHP <= 0 && wreck.effectsExplosion.activeSelf);
		string shown = Do("wait 0.1", "show");
		Assert.Contains("played ExplosionsManager: explosion", shown);
		Assert.Contains("seen EnemyBullet(Clone)", shown);
		Assert.NotEqual(0f, GameObject.Find("Main Camera").transform.position.x);
		Do("wait 3");
		Assert.DoesNotContain(wreck, Foes);
		// When the wreck leaves it pays 1 to 9 credits and ten score per credit, so 4 credits take
		// 100 to 140.
		Assert.InRange(ScoreManager.moneyInstance, 1, 9);
		Assert.Equal(100 + 10 * ScoreManager.moneyInstance, ScoreManager.Score);
	}

	[Fact]
	public void EveryFoeLoadsItsStatsAndSpriteAndOnlyArmedTypesFireUntilDestroyed()
	{
		Combat("Start");
		// Zero gravity keeps the rammed wreck in view; an unchanged shot count over 3.1 s shows it
		// has stopped firing.
		FoeController wreck = Spawn(1);
		Do("wait 0.02");
		wreck.Rammed();
		wreck.GetComponent<Rigidbody2D>().gravityScale = 0;
		int fired = Host.Active<EnemyProjectiles>().Count();
		Do("wait 3.1");
		Assert.Equal(fired, Host.Active<EnemyProjectiles>().Count());
		// For ids 0 to 24: sprite named by two digits (7 gives enemy07), a shot at spawn exactly
		// when myType is not 0, damage 1 to 10, full HP, and at least 30 HP only for ids 4, 9, 14,
		// 19 and 24.
		for (int id = 0; id < 25; id++)
		{
			int shots = Host.Active<EnemyProjectiles>().Count();
			FoeController foe = Spawn(id);
			Assert.Equal("enemy" + id.ToString("00"), foe.mySprite.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(foe.myType != 0, Host.Active<EnemyProjectiles>().Count() > shots);
			Assert.InRange(foe.myDMG, 1, 10);
			Assert.Equal(foe.myHP, foe.myMaxHp);
			Assert.Equal(id % 5 == 4, foe.myHP >= 30);
		}
	}

	[Fact]
	public void BossesFollowThePlayerKamikazesFollowItsHeightAndBossesShrugOffRams()
	{
		Combat("Start");
		Find<EnemiesSpawner>("GameManager").SpawningEnemies(2);
		FoeController boss = Foes.Single(), kamikaze = Spawn(13);
		float gap = System.Math.Abs(kamikaze.transform.position.y - 3);
		// Climbing to y = 3 must draw the kamikaze nearer that height; five seconds on, the boss
		// sits at x = -1 and y = 3, and ramming leaves its 30 HP whole.
		Do("hold W", "wait 0.6", "release W", "wait 1");
		Assert.True(System.Math.Abs(kamikaze.transform.position.y - 3) < gap);
		Do("wait 5");
		Assert.Equal(-6 + 5, boss.transform.position.x, 2);
		Assert.Equal(3, boss.transform.position.y, 2);
		boss.Rammed();
		Assert.Equal(30, boss.myHP);
	}

	[Fact]
	public void FoesTakeBulletDamageSmokeByHealthAndABossPaysAHundredWhenItLeaves()
	{
		Combat("Start", 2, 0, 0, 0, 0, 0, 0);
		Find<EnemiesSpawner>("GameManager").SpawningEnemies(2);
		FoeController boss = Foes.Single();
		// The first hit of a level-2 primary bullet takes 3 of the boss's 30 HP.
		Fight(10, () => boss.myHP < 30);
		Assert.Equal(27, boss.myHP);
		// Smoke rate rises as HP falls: 21 gives 2, 15 gives 5, 9 gives 7, 3 gives 10.
		foreach (var (hp, rate) in new[] { (21, 2f), (15, 5f), (9, 7f), (3, 10f) })
		{
			boss.myHP = hp;
			Do("wait 0.02");
			Assert.True(boss.effects.activeSelf);
			Assert.Equal(rate, boss.effects.GetComponent<ParticleSystem>().emission.rateOverTime);
		}
		// Setting waitBeforeStart to 1 first lets the assertion show that a boss leaving at x =
		// -11 pays 100 and zeroes it.
		IntercomManager.waitBeforeStart = 1;
		boss.transform.position = new Vector3(-11, 0, 0);
		Do("wait 0.1");
		Assert.Empty(Foes);
		Assert.Equal((100, 0f), (ScoreManager.moneyInstance, IntercomManager.waitBeforeStart));
	}

	[Fact]
	public void EnemyShotsAndRamsHitTheShieldThenTheHullAndTheShieldRegenerates()
	{
		Combat("Start", 0, 0, 2, 0, 0, 0, 0);
		// Against shield level 2, a 2-damage shot empties the shield bar but leaves health at 10.
		EnemyShot(2, 2);
		Assert.Contains("ShieldBar bar: 0", Do("wait 0.3", "show"));
		Assert.Equal(10, PlayerController.playerHealth);
		Do("wait 1");
		// Foe 3 placed on the ship rams it: health goes to 9 of 10, the foe becomes a wreck, and
		// the shield refills half in 3 s and fully in 6.
		FoeController foe = Spawn(3);
		foe.transform.position = GameObject.Find("ThePlayer").transform.position;
		Assert.Contains("Health bar: 0.9", Do("wait 0.1", "show"));
		Assert.True(foe.GetComponent<BoxCollider2D>().isTrigger);
		Do("wait 3");
		Assert.Contains("ShieldBar bar: 0.5", Do("show"));
		Do("wait 3");
		Assert.Contains("ShieldBar bar: 1", Do("show"));
	}

	[Fact]
	public void OneHitDrainsTheShieldAloneThenInvincibilityThenSmokeByHealth()
	{
		Combat("Start", 0, 0, 1, 0, 0, 0, 0);
		// Shield level 1 absorbs the whole first hit of 5, dropping to -4; the second hit lands
		// during invincibility, so health stays 10.
		Player.ReceiveDMG(5);
		Player.ReceiveDMG(5);
		Assert.Equal((-4, 10), (PlayerController.shield, PlayerController.playerHealth));
		Do("wait 1");
		// Hits a second apart take health from 10 to 7, 5, 3 and 1, raising smoke to 2, 5, 7 and
		// 10.
		foreach (var (hit, rate) in new[] { (3, 2f), (2, 5f), (2, 7f), (2, 10f) })
		{
			Player.ReceiveDMG(hit);
			Do("wait 1");
			Assert.True(Player.effects.activeSelf);
			Assert.Equal(rate, Player.effects.GetComponent<ParticleSystem>().emission.rateOverTime);
		}
		Assert.Equal(1, PlayerController.playerHealth);
	}

	[Fact]
	public void LeavingTheViewBringsTheShipBackToTheCentre()
	{
		Combat("Start");
		// 0.8 s of A carries the ship out of view; it is put back between x -1 and 0.
		Do("hold A", "wait 0.8", "release A");
		Assert.InRange(GameObject.Find("ThePlayer").transform.position.x, -1f, 0f);
	}

	[Fact]
	public void HudShowsScoreBarsAndDeathShowsTheMoneySummarySavesItAndGoesBackToTheMenu()
	{
		Combat("Start", 0, 0, 0, 0, 12, 0, 0);
		ScoreManager.Score = 31;
		Player.ReceiveDMG(4);
		string shown = Do("hold Space", "wait 0.04", "show");
		Assert.Contains("Score: SCORE: 31", shown);
		Assert.Contains("Health bar: 0.6", shown);
		Assert.Contains("Ammo1 bar: 0.9", shown);
		Assert.DoesNotContain("GameOver", shown);
		Do("wait 1");
		// The hit of 6 kills; the summary adds 12 held, 15 earned and 0 bonus to 27, which lands
		// in slot 4 and on the menu.
		Player.ReceiveDMG(6);
		shown = Do("wait 0.1", "show");
		Assert.Contains("Title: GAME OVER!", shown);
		Assert.Contains("Summary: You had: 12 / Earned: 15 / Bonus: 0 /  /  / Total: 27", shown);
		Assert.Equal(27, Saved(4));
		Do("click Menu", "wait 0.1");
		Assert.Contains("Money: Credits: 27", Do("show"));
		Combat("Start");
		Do("press Escape");
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void BackgroundDriftsAndBlinksTheStarSlidesTheCameraColoursByStageAndTheMusicLoops()
	{
		Combat("Start");
		string shown = Do("wait 4", "show");
		Assert.Contains("seen BGObject(Clone)", shown);
		Assert.Contains("camera colour: (29, 29, 29, 255)", shown);
		Assert.Contains("Music plays combatIntro", shown);
		BGOManager[] objects = Host.Active<BGOManager>().ToArray();
		float[] x = objects.Select(o => o.transform.position.x).ToArray();
		byte[] alpha = objects.Select(o => o.GetComponent<SpriteRenderer>().color.a).ToArray();
		// Score 625 brings the second camera colour, still shown at 750, and 1010 the third; by
		// then background objects have moved left and changed alpha, and the music has reached
		// combatLoop.
		ScoreManager.Score = 625;
		shown = Do("wait 4.1", "show");
		Assert.Contains(objects, o => o.transform.position.x < x[System.Array.IndexOf(objects, o)]);
		Assert.Contains(objects, o => o.GetComponent<SpriteRenderer>().color.a != alpha[System.Array.IndexOf(objects, o)]);
		Assert.Contains("seen Star x1 at (-2.5, 3, 0)", shown);
		Assert.Contains("camera colour: (48, 28, 49, 255)", shown);
		Assert.Contains("Music plays combatLoop", shown);
		ScoreManager.Score = 750;
		Assert.Contains("camera colour: (48, 28, 49, 255)", Do("wait 0.1", "show"));
		ScoreManager.Score = 1010;
		Assert.Contains("camera colour: (63, 0, 7, 255)", Do("wait 0.1", "show"));
	}
}
