/*
 * Plays the story and endless modes: Over and Story read the game-over panel and the current story
 * line, and QuickWin hurries a run by healing, setting the score to 1150 and zeroing
 * IntercomManager.waitBeforeStart each frame. Methods check which lines, portraits and bosses
 * appear, what each line waits for, and that each run's money reaches save slot 4 once, with slot
 * 6 set only by a win.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : Play
{
	static bool Over => GameObject.Find("GameOver") != null;
	static string Story => GameObject.Find("Story")?.GetComponent<Text>().text;

	/// <summary>Plays the story on to a line as if each boss left at once; the last line wins it.</summary>
	static void QuickWin(string line = null)
	{
		Do("press E G");
		ScoreManager.Score = 1150;
		// Stops after 200 s of frames, at game over, or once the given line shows.
		for (int f = 0; f < 200 / Host.step && !Over && (line == null || Story != line); f++)
		{
			IntercomManager.waitBeforeStart = 0;
			Host.Frame();
		}
	}

	[Fact]
	public void StoryLinesBringWavesAndBossesAndTheWonStoryGoesToTheCredits()
	{
		Combat("Start");
		Do("press E G");
		var lines = new HashSet<string>();
		var portraits = new HashSet<string>();
		var bosses = new HashSet<int>();
		// Collects every line, portrait and boss id until game over; a full story gives 21 lines,
		// 6 portraits and bosses 4, 9, 14, 19 and 24.
		Fight(600, () =>
		{
			if (Story != null)
			{
				lines.Add(Story);
				portraits.Add(Find<Image>("Portrait").sprite.name);
			}
			bosses.UnionWith(Foes.Where(f => f.gameObject.name == "BossFoe(Clone)").Select(f => f.myID));
			return Over;
		});
		Assert.Equal(21, lines.Count);
		Assert.Equal(6, portraits.Count);
		Assert.Equal(new[] { 4, 9, 14, 19, 24 }, bosses.OrderBy(b => b));
		string shown = Do("show");
		Assert.Contains("Title: YOU DID IT!", shown);
		Assert.Equal(1, Saved(6));
		Do("wait 6");
		// shown was taken before the 6 s wait, yet its total already equals the saved money.
		Assert.Contains("Total: " + Saved(4), shown);
		Do("click Menu", "wait 0.1");
		Assert.Equal(3, Scene);
	}

	[Fact]
	public void LinesWaitForTheStartDelayTheirScoreLimitAndTheBossToLeave()
	{
		Combat("Start");
		// The first line waits out the 1.5 s start delay: absent at 1.3 s, shown by 1.5 s, with no
		// foes yet.
		Assert.DoesNotContain("Story", Do("wait 1.3", "show"));
		Assert.Contains("Story: Pilot, this is Rebel Command", Do("wait 0.2", "show"));
		Assert.Empty(Foes);
		Assert.Contains("Portrait bar: 1 2Police", Do("wait 15", "show"));
		Assert.DoesNotContain("Story", Do("wait 7", "show"));
		Assert.NotEmpty(Foes);
		// Score 200 brings the next line and a boss; no line follows until the boss is moved off
		// at x = -11.
		ScoreManager.Score = 200;
		Assert.Contains("Portrait bar: 1 3SSW", Do("wait 0.1", "show"));
		FoeController boss = Foes.Single(f => f.gameObject.name == "BossFoe(Clone)");
		Assert.DoesNotContain("Story", Do("wait 8", "show"));
		boss.transform.position = new Vector3(-11, 0, 0);
		Assert.Contains("Portrait bar: 1 0Rebel", Do("wait 0.1", "show"));
	}

	[Fact]
	public void EndlessWavesNeverStopAndABossComesAtEachMultipleOf250()
	{
		Combat("Endless", 0, 0, 0, 0, 0, 0, 1);
		Do("press E G");
		var foes = new HashSet<FoeController>();
		// Sixty seconds of endless play spawn over 40 foes but no boss and no line; holding score
		// at 250 for 6 s brings exactly one boss.
		for (int f = 0; f < 60 / Host.step; f++)
		{
			Host.Frame();
			foes.UnionWith(Foes);
		}
		Assert.True(foes.Count > 40);
		Assert.DoesNotContain(foes, f => f.gameObject.name == "BossFoe(Clone)");
		Assert.DoesNotContain("Story", Do("show"));
		// One boss for a score that stays on 250 for several spawn cycles.
		for (int f = 0; f < 6 / Host.step; f++)
		{
			ScoreManager.Score = 250;
			Host.Frame();
		}
		Assert.Single(Foes, f => f.gameObject.name == "BossFoe(Clone)");
	}

	[Fact]
	public void EndlessSpawnsAgainInASecondRun()
	{
		Combat("Endless", 0, 0, 0, 0, 0, 0, 1);
		Do("wait 2.1");
		Assert.NotEmpty(Foes);
		Player.ReceiveDMG(10);
		Do("wait 0.1", "click Menu", "wait 0.1", "click Endless", "wait 0.1", "press Return", "wait 2.1");
		Assert.Equal(2, Scene);
		Assert.NotEmpty(Foes);
	}

	[Fact]
	public void ABonusIsPaidOnlyInTheRunThatEarnedIt()
	{
		Combat("Start");
		// The rammed foe's wreck leaving earns a bonus of 1 beside 5 earned, saving 6; the next
		// run earns nothing, pays bonus 0 and keeps 6.
		FoeController foe = Spawn(0);
		Do("wait 0.02");
		foe.Rammed();
		Do("wait 3");
		Player.ReceiveDMG(10);
		Assert.Contains("Earned: 5 / Bonus: 1", Do("wait 0.1", "show"));
		Assert.Equal(6, Saved(4));
		Do("click Menu", "wait 0.1", "click Start", "wait 0.1", "press Return");
		Player.ReceiveDMG(10);
		Assert.Contains("Bonus: 0 /  /  / Total: 6", Do("wait 0.1", "show"));
		Assert.Equal(6, Saved(4));
	}

	[Fact]
	public void AWonStoryPaysOnceWhetherMenuIsClickedBeforeOrAfterTheDelay()
	{
		Combat("Start", 0, 0, 0, 0, 40, 0, 0);
		QuickWin();
		string shown = Do("wait 6", "show");
		Assert.Contains("Total: " + Saved(4), shown);
		// After a win, Menu leads to credits and Space back to the menu; clicking Menu at once on
		// the second win still leaves the total equal to the save.
		Do("click Menu", "wait 0.1", "press Space");
		Assert.Equal(0, Scene);
		Do("click Start", "wait 0.1", "press Return");
		QuickWin();
		shown = Do("show", "click Menu");
		Assert.Contains("Total: " + Saved(4), shown);
		Assert.Equal(3, Scene);
	}

	[Fact]
	public void DyingJustBeforeTheLastLinePaysTheRunOnce()
	{
		Combat("Start");
		// Dying just before the last line pays once: slot 4 is unchanged after 6 s and slot 6
		// stays 0.
		QuickWin("The flagship is down! Head for the gate.");
		PlayerController.playerHealth = 0;
		Do("wait 0.1");
		int paid = Saved(4);
		Assert.Contains("Title: GAME OVER!", Do("wait 6", "show"));
		Assert.Equal(paid, Saved(4));
		Assert.Equal(0, Saved(6));
	}
}
