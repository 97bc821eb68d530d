/*
 * Tests the menu features: the settings switches, the music rotation, the daily bonus calendar,
 * the rate prompt, sharing and the coin animation. Before Start, each test sets the daily-bonus
 * record as taken today or as collected yesterday on a given day index; that record decides
 * whether the daily panel opens and which day it offers. Some tests call Engine.Reset and Start
 * again within one test to check what carries over between launches. Results wins level 0
 * repeatedly with pass cards to count finished levels.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTest : GameTest
{
	/// <summary>
	/// Builds yesterday's record as day:month:year:index in TakenToday's format. Yesterday(0) makes
	/// day 2 the one offered today.
	/// </summary>
	static string Yesterday (int day)
	{
		DateTime d = DateTime.Now.AddDays (-1);
		return string.Format ("{0}:{1}:{2}:{3}", d.Day, d.Month, d.Year, day);
	}

	[Fact]
	public void SettingsSwitchSoundAndMusic ()
	{
		TakenToday ();
		Start ();
		// Sound and music both start ON, and the sound source plays.
		Do ("ClickSetting");
		Assert.Equal ("ON", game.lbSound1.text);
		Assert.Equal ("ON", game.lbMusic2.text);
		Assert.True (game.soundSource.isPlaying);
		// Turning sound off stores 0 under Sound, which is read with a default of 1.
		Do ("wait 1", "ClickSound");
		Assert.Equal ("OFF", game.lbSound1.text);
		Assert.Equal ("Button keo Slide OFF", game.sprSound2.spriteName);
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound", 1));
		// Turning music off stops both sources. Reopening settings shows the stored OFF state and
		// the label's moved position.
		Do ("ClickMusic");
		Assert.False (game.soundSource.isPlaying);
		Assert.Equal ("OFF", game.lbMusic1.text);
		Assert.False (game.musicSource.isPlaying);
		Do ("wait 1", "ClickShowMenu", "ClickSetting");
		Assert.False (game.musicSource.isPlaying);
		Assert.Equal ("OFF", game.lbMusic2.text);
		Assert.Equal (new Vector3 (25, 0, 0), game.lbSound1.transform.localPosition);
		// Turning both back on restarts both sources.
		Do ("ClickSound", "ClickMusic");
		Assert.Equal ("ON", game.lbSound2.text);
		Assert.True (game.soundSource.isPlaying);
		Assert.True (game.musicSource.isPlaying);
	}

	[Fact]
	public void MusicPlaysTheTracksInTurnAndWraps ()
	{
		TakenToday ();
		Start ();
		// Each clip's length is set to 1 second, so each wait 1 should move on to the next track.
		foreach (AudioClip clip in game.musicClips)
			clip.length = 1;
		// Switching music off and on again restarts playback.
		Do ("ClickSetting", "ClickMusic", "ClickMusic");
		string[] played = new string[4];
		for (int i = 0; i < played.Length; i++) {
			played [i] = game.musicSource.clip.name;
			Do ("wait 1");
		}
		// The first track can be any of the three; each later one must be the next index modulo 3.
		// With first = 2, the order is 2, 0, 1, 2.
		int first = Array.IndexOf (game.musicClips, Array.Find (game.musicClips, c => c.name == played [0]));
		for (int i = 1; i < played.Length; i++)
			Assert.Equal (game.musicClips [(first + i) % 3].name, played [i]);
	}

	[Fact]
	public void DailyBonusShowsOnceADayAndTicksTheDays ()
	{
		// With no record set, the daily panel opens over the main menu and offers day 1.
		Start ();
		Assert.True (Scene.daily.dailyPanel.activeSelf);
		Assert.False (Find ("Menu/Main").activeSelf);
		Assert.Equal ("TODAY", Text ("Daily/Dialog/Day 1/Day"));
		Do ("CollectPrize");
		Assert.Equal (100, game.Coin);
		Assert.True (Find ("Daily/Dialog/Day 1/Tick").activeSelf);
		Assert.False (Scene.daily.collectButton.activeSelf);
		// Program.Do is called directly because Do would fail on the expected refusal; the coins
		// stay at 100.
		Program.Do ("CollectPrize");
		Assert.Contains ("no button on screen calls CollectPrize", log.ToString ());
		Assert.Equal (100, game.Coin);
		Do ("wait 1");
		Assert.False (Scene.daily.dailyPanel.activeSelf);
		Assert.True (Find ("Menu/Main").activeSelf);
		// The record saved after collecting is restored after the reset, so a restart on the same
		// day shows no panel.
		string saved = DailyBonus.CurrentDailyBonus;

		Engine.Reset ();
		DailyBonus.CurrentDailyBonus = saved;
		Start ();
		Assert.False (Scene.daily.dailyPanel.activeSelf);

		Engine.Reset ();
		// Day 1 was collected yesterday, so day 1 is ticked and day 2 is offered.
		DailyBonus.CurrentDailyBonus = Yesterday (0);
		Start ();
		Assert.True (Find ("Daily/Dialog/Day 1/Tick").activeSelf);
		Assert.False (Find ("Daily/Dialog/Day 2/Tick").activeSelf);
		Assert.Equal ("TODAY", Text ("Daily/Dialog/Day 2/Day"));
		Assert.Equal ("Day 3", Text ("Daily/Dialog/Day 3/Day"));
	}

	[Fact]
	public void EachDayGivesItsPrizeAndTheSeventhWraps ()
	{
		// The prize for each day, as coins, skip, slow and pass cards.
		int[][] prizes = { new[] { 100, 0, 0, 0 }, new[] { 200, 0, 0, 0 }, new[] { 0, 2, 0, 0 }, new[] { 300, 0, 0, 0 }, new[] { 0, 0, 2, 0 }, new[] { 200, 0, 0, 0 }, new[] { 0, 0, 0, 2 } };
		for (int day = 0; day < 7; day++) {
			Engine.Reset ();
			// For day 0 the previous index is 6, so after the seventh day the calendar wraps back
			// to day 1.
			DailyBonus.CurrentDailyBonus = Yesterday (day == 0 ? 6 : day - 1);
			Start ();
			Assert.Equal ("TODAY", Text ("Daily/Dialog/Day " + (day + 1) + "/Day"));
			Do ("CollectPrize");
			Assert.Equal (prizes [day], new[] { game.Coin, game.SkipBallCount, game.SlowCount, game.PassLevelCount });
			// The saved record ends with the index of the day just collected.
			Assert.EndsWith (":" + day, DailyBonus.CurrentDailyBonus);
		}
	}

	/// <summary>
	/// One result is a pass-card win, the wait for the end screen and a return to level 0, so the
	/// caller must store enough cards.
	/// </summary>
	void Results (int count)
	{
		for (int i = 0; i < count; i++)
			Do ("usePassLevelCard", "wait 5", "ClickShowLevel", "level 0");
	}

	[Fact]
	public void RateIsAskedAfterTenResults ()
	{
		TakenToday ();
		// 30 cards cover the 9 + 1 + 10 results below.
		PlayerPrefs.SetInt ("PassLevelCount", 30);
		Start ();
		Do ("ClickPlay", "chapter 0", "level 0");
		// The rate panel stays hidden after 9 results and appears after the tenth.
		Results (9);
		Assert.False (game.ratePanel.activeSelf);
		Results (1);
		Assert.True (game.ratePanel.activeSelf);
		int coins = game.Coin;
		// Rating pays 500 coins and opens the store page. After that, ten more results bring no
		// prompt.
		Do ("RateNow");
		Assert.Equal (coins + 500, game.Coin);
		Assert.False (game.ratePanel.activeSelf);
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details", log.ToString ());
		Results (10);
		Assert.False (game.ratePanel.activeSelf);
		Do ("PauseGame", "ClickShowMenu", "ClickMoreGames");
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/dev", log.ToString ());
	}

	[Fact]
	public void LaterAsksAgainAfterTenMoreAndNeverStops ()
	{
		TakenToday ();
		// 40 cards cover the 10 + 9 + 1 + 10 results below.
		PlayerPrefs.SetInt ("PassLevelCount", 40);
		Start ();
		Do ("ClickPlay", "chapter 0", "level 0");
		Results (10);
		// Later hides the panel and starts the count again, so the panel returns 10 results later.
		Do ("Later");
		Assert.False (game.ratePanel.activeSelf);
		Results (9);
		Assert.False (game.ratePanel.activeSelf);
		Results (1);
		Assert.True (game.ratePanel.activeSelf);
		// After Never, the panel stays hidden for good.
		Do ("Never");
		Results (10);
		Assert.False (game.ratePanel.activeSelf);
	}

	[Fact]
	public void ShareAndScreenshot ()
	{
		TakenToday ();
		PlayerPrefs.SetInt ("PassLevelCount", 1);
		Start ();
		Do ("ClickPlay", "chapter 0", "level 0", "usePassLevelCard", "wait 5");
		int coins = game.Coin;
		// Sharing pays 20 coins and hides the share button.
		Do ("ShareFacebook");
		Assert.Contains ("NativeShare: screenshot shared with", log.ToString ());
		Assert.Equal (coins + 20, game.Coin);
		Assert.False (game.buttonShare.activeSelf);
		Do ("TakeScreenShot");
		Assert.Contains ("done screenshot!", log.ToString ());
		// The private screenshotTexture field must have read a rectangle 1280 high and applied it.
		Texture2D shot = Get<Texture2D> (game, "screenshotTexture");
		Assert.Equal (1280, shot.readRect.height);
		Assert.True (shot.applied);
	}

	[Fact]
	public void CoinsFlyToTheCentre ()
	{
		TakenToday ();
		Start ();
		// Key K starts the coin tweens, each from an x within 100 of zero and not yet at the
		// centre.
		Do ("key K");
		Vector3 centre = new Vector3 (Screen.width / 2, Screen.height / 2);
		foreach (TweenPosition coin in game.coins) {
			Assert.True (coin.enabled);
			Assert.InRange (coin.from.x, -100, 100);
			Assert.NotEqual (centre, coin.transform.localPosition);
		}
		// After 1 second every coin sits at the centre, which uses integer halves of the screen
		// size.
		Do ("wait 1");
		foreach (TweenPosition coin in game.coins)
			Assert.Equal (centre, coin.transform.localPosition);
	}
}
