/*
 * Tests level play: the chapter and level lists, winning, failing, pausing and moving between
 * screens. Win starts the game, opens a level and touches until canAddMoreBall turns false, so
 * every ball is placed. Tests then advance time with wait commands and check the countdown, the
 * end screen, the best levels and the coins saved in PlayerPrefs. The constructor marks the daily
 * bonus as taken, so each test starts at the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTest : GameTest
{
	public PlayTest ()
	{
		TakenToday ();
	}

	List<LevelSelectItem> LevelItems ()
	{
		// Reads the private levelItems field on every call, so later calls see the list as it is
		// then.
		return Get<List<LevelSelectItem>> (game, "levelItems");
	}

	int Coins ()
	{
		// Reads the saved total from PlayerPrefs rather than from game.Coin.
		return PlayerPrefs.GetInt ("Coin", 0);
	}

	// Plays the level of the chapter and places every ball at once: no two loops meet.
	void Win (int chapter, int level)
	{
		Start ();
		Do ("ClickPlay", "chapter " + chapter, "level " + level);
		// The loop ends only when canAddMoreBall turns false, which happens once every ball is
		// placed.
		while (Get<Level> (game, "currentLevel").canAddMoreBall)
			Do ("TouchToAddBall");
	}

	[Fact]
	public void ChapterListShowsProgressAndComingSoon ()
	{
		// AdvancedBestLevel 1 shows as 1/2 on the Advanced chapter, and casual shows 0/7.
		PlayerPrefs.SetInt ("AdvancedBestLevel", 1);
		Start ();
		Do ("ClickPlay");
		Assert.Equal ("[b]Casual", Text ("Menu/Chapters/Grid/Chapter 1/Name"));
		Assert.Equal ("0/7", Text ("Menu/Chapters/Grid/Chapter 1/Progress"));
		Assert.Equal ("[b]Advanced", Text ("Menu/Chapters/Grid/Chapter 2/Name"));
		Assert.Equal ("1/2", Text ("Menu/Chapters/Grid/Chapter 2/Progress"));
		Assert.Equal ("Coming soon", Text ("Menu/Chapters/Grid/Chapter 3/Progress"));
		// Chapter 2 is coming soon, so pressing it keeps the chapter list open.
		Do ("chapter 2");
		Assert.True (Find ("Menu/Chapters").activeSelf);
		Assert.False (Find ("Menu/Levels").activeSelf);
		Do ("chapter 0");
		Assert.False (Find ("Menu/Chapters").activeSelf);
		Assert.True (Find ("Menu/Levels").activeSelf);
		Assert.Equal (7, LevelItems ().Count);
	}

	[Fact]
	public void LevelListOpensUpToTheBestLevel ()
	{
		// With best level 2, only items past index 2 are locked, items 0 and 1 show PASSED, and
		// item 2 has the current-level background.
		PlayerPrefs.SetInt ("CurrentBestLevel", 2);
		Start ();
		Do ("ClickPlay", "chapter 0", "wait 0.1");
		List<LevelSelectItem> items = LevelItems ();
		Assert.Equal (7, Scene.game.grdLevel.transform.childCount);
		for (int i = 0; i < items.Count; i++) {
			Assert.Equal (i > 2, items [i].locker.activeSelf);
			Assert.Equal (i < 2 ? "PASSED" : "", Get<UILabel> (items [i], "lbPassed").text);
			Assert.Equal ("" + (i + 1), Get<UILabel> (items [i], "lbLevel").text);
		}
		Assert.Equal ("Bang chon level", Get<UISprite> (items [2], "sprBG").spriteName);
		Assert.Equal (0, game.grdLevel.transform.localPosition.x);
		// Locked level 3 does not start play, but level 0 does.
		Do ("level 3");
		Assert.False (game.playingPanel.activeSelf);
		Do ("level 0");
		Assert.True (game.playingPanel.activeSelf);
		Assert.Equal ("Level 1 - Casual", game.lbCurrentLevel.text);
	}

	[Fact]
	public void LevelListPastLevelSixCentresOnTheBestLevel ()
	{
		// With best level 6, item 6 is centred at world x 0 and UICenterOnChild is off.
		PlayerPrefs.SetInt ("CurrentBestLevel", 6);
		Start ();
		Do ("ClickPlay", "chapter 0", "wait 0.1");
		Assert.Equal (0, LevelItems () [6].transform.position.x, 3);
		Assert.False (game.grdLevel.GetComponent<UICenterOnChild> ().enabled);
	}

	[Fact]
	public void WinningPlacesEveryBallThenCountsDownToTheEndScreen ()
	{
		Win (0, 0);
		// Level 0 has two balls, and the countdown starts at 3.
		Assert.Equal ("Bong nho 1", game.balls [0].spriteName);
		Assert.Equal ("Bong nho 2", game.balls [1].spriteName);
		Assert.Equal ("3", game.lbCount.text);
		Ball ball = game.playingBallList [0];
		Vector3 start = ball.transform.position;
		// Each second lowers the countdown by one while the balls keep moving.
		Do ("wait 1");
		Assert.Equal ("2", game.lbCount.text);
		Assert.NotEqual (start, ball.transform.position);
		// At zero the level is won and the victory particles play.
		Do ("wait 2");
		Assert.Equal ("GREAT!", game.lbDoneOrNot.text);
		Assert.Contains (ball.victoryParticles, p => p.isPlaying);
		Do ("wait 5");
		Assert.True (game.endgamePanel.activeSelf);
		// The reward follows "Great! + " and lies between 80 and 117. Since coins started at 0, it
		// equals the saved total.
		int gain = int.Parse (game.lbdesc.text.Substring ("Great! + ".Length));
		Assert.InRange (gain, 80, 117);
		Assert.Equal (gain, Coins ());
		Assert.StartsWith ("Complete Time: ", game.lbCompleteTime.text);
		Assert.True (game.highScoreTween.gameObject.activeSelf);
		Assert.True (game.buttonNext.activeSelf);
		Assert.True (game.buttonShare.activeSelf);
		Assert.False (game.buttonReplay.activeSelf);
		// Winning a casual level raises only the casual best level.
		Assert.Equal (1, game.CasualBestLevel);
		Assert.Equal (0, game.AdvancedBestLevel);
	}

	[Fact]
	public void BestLevelAndRewardBelongToThePlayedChapter ()
	{
		// Chapter 1 is Advanced, so only its best level rises. One of its balls uses the Bomb
		// sprite.
		Win (1, 0);
		Do ("wait 9");
		Assert.Equal (1, game.AdvancedBestLevel);
		Assert.Equal (0, game.CasualBestLevel);
		Assert.InRange (Coins (), 80, 117);
		Assert.Single (game.playingBallList.FindAll (b => b.sprRend.sprite.name == "Bomb"));
		Do ("ClickShowLevel");
		Assert.Equal ("PASSED", Get<UILabel> (LevelItems () [0], "lbPassed").text);
		Assert.False (LevelItems () [1].locker.activeSelf);
		Assert.Equal ("Bang chon level", Get<UISprite> (LevelItems () [1], "sprBG").spriteName);

		// A replay pays a tenth.
		int coins = Coins ();
		// Replaying a passed level pays 4 to 14 coins.
		Do ("level 0", "TouchToAddBall", "TouchToAddBall", "wait 9");
		Assert.InRange (Coins () - coins, 4, 14);
		Assert.Equal (1, game.AdvancedBestLevel);

		// The chapter's last level: no Next, and the best level stays.
		Do ("ClickShowLevel", "level 1", "TouchToAddBall", "TouchToAddBall", "TouchToAddBall", "wait 9");
		// Measured from before the replay: replay 4–14 plus a first win of level 1 at 80–117 gives
		// 84–131.
		Assert.InRange (Coins () - coins, 84, 131);
		Assert.False (game.buttonNext.activeSelf);
		Assert.Equal (1, game.AdvancedBestLevel);
	}

	[Fact]
	public void BallsThatMeetFailTheLevel ()
	{
		PlayerPrefs.SetInt ("CurrentBestLevel", 1);
		Start ();
		// Level 1's two balls meet within 1.2 seconds, which fails the level and blanks the
		// countdown.
		Do ("ClickPlay", "chapter 0", "level 1", "TouchToAddBall", "TouchToAddBall", "wait 1.2");
		Assert.Equal ("FAILED!", game.lbDoneOrNot.text);
		Assert.Equal ("", game.lbCount.text);
		Ball ball = game.playingBallList [0];
		float y = ball.transform.position.y;
		// After a failure, a touch adds no ball, and the placed balls fall.
		Do ("TouchToAddBall", "wait 0.5");
		Assert.True (ball.transform.position.y < y);
		Assert.Equal (2, game.playingBallList.Count);
		Do ("wait 1.5");
		// The failed end screen offers Replay but not Next, shows no time, pays no coins and keeps
		// the best level at 1.
		Assert.True (game.endgamePanel.activeSelf);
		Assert.Equal ("Too bad!", game.lbdesc.text);
		Assert.True (game.buttonReplay.activeSelf);
		Assert.False (game.buttonNext.activeSelf);
		Assert.False (game.lbCompleteTime.gameObject.activeSelf);
		Assert.Equal (1, game.CasualBestLevel);
		Assert.Equal (0, Coins ());
	}

	[Fact]
	public void MovingBetweenScreens ()
	{
		Win (0, 0);
		// Moving to the next level logs an interstitial ad.
		Do ("wait 9", "NextLevel");
		Assert.Contains ("IronSource: interstitial shown", log.ToString ());
		Assert.Equal ("Level 2 - Casual", game.lbCurrentLevel.text);
		Do ("TouchToAddBall");
		Ball ball = game.playingBallList [0];
		Do ("PauseGame", "Replay");
		// Replay destroys the placed balls; Unity's equality check reports a destroyed object as
		// null.
		Assert.True (ball == null);
		Assert.Equal ("Level 2 - Casual", game.lbCurrentLevel.text);
		Assert.Empty (game.playingBallList);
		Do ("TouchToAddBall");
		ball = game.playingBallList [0];
		Do ("PauseGame", "ClickShowLevel");
		Assert.True (ball == null);
		Assert.True (Find ("Menu/Levels").activeInHierarchy);
		// Escape steps back from levels to chapters, then to the main menu.
		Do ("key Escape");
		Assert.True (Find ("Menu/Chapters").activeInHierarchy);
		Do ("key Escape");
		Assert.True (Find ("Menu/Main").activeInHierarchy);
		Do ("ClickPlay", "ClickShowOutMenu");
		Assert.True (Find ("Menu/Main").activeInHierarchy);
		Do ("ClickPlay", "chapter 0", "level 0", "key Escape");
		// Escape during play opens the pause dialog. Leaving to the menu sets timeScale back to 1.
		Assert.True (game.pauseDailog.activeSelf);
		Do ("ClickShowMenu");
		Assert.True (Find ("Menu/Main").activeInHierarchy);
		Assert.False (game.playingPanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		bool quit = false;
		Application.quitting += () => quit = true;
		// Escape on the main menu quits, which is seen through Application.quitting.
		Do ("key Escape");
		Assert.True (quit);
	}

	[Fact]
	public void PauseHoldsBallsAndCountdown ()
	{
		Win (0, 0);
		Ball ball = game.playingBallList [0];
		// Pausing sets timeScale to 0, so five seconds move nothing and the countdown stays at 3.
		// After ResumeGame, one second lowers it to 2.
		Do ("PauseGame");
		Assert.Equal (0, Time.timeScale);
		Assert.True (game.pauseDailog.activeSelf);
		Vector3 held = ball.transform.position;
		Do ("wait 5");
		Assert.Equal (held, ball.transform.position);
		Assert.Equal ("3", game.lbCount.text);
		Do ("ResumeGame", "wait 1");
		Assert.False (game.pauseDailog.activeSelf);
		Assert.NotEqual (held, ball.transform.position);
		Assert.Equal ("2", game.lbCount.text);
	}
}
