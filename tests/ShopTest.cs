/*
 * Tests the ball shop and the interstitial interval. Balls can be bought with coins, unlocked by
 * videos counted per ball, or won at random for coins or for every fifth rewarded video. Each test
 * stores coins or unlocked balls in PlayerPrefs before Start, opens the shop and reads each item's
 * private labels and locker with Use and Get.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
	public ShopTest ()
	{
		TakenToday ();
	}

	/// <summary>
	/// Returns the private lbUse label of the shop item at the given index.
	/// </summary>
	UILabel Use (int item)
	{
		return Get<UILabel> (game.ballItems [item], "lbUse");
	}

	[Fact]
	public void ShopListsTheBallsAndSellsThemForCoins ()
	{
		PlayerPrefs.SetInt ("Coin", 350);
		Start ();
		Do ("ClickShop");
		Assert.Equal (12, game.ballItems.Count);
		Assert.Equal ("USING", Use (0).text);
		for (int i = 1; i < 12; i++) {
			Assert.False (Use (i).gameObject.activeSelf);
			Assert.True (Get<GameObject> (game.ballItems [i], "locker").activeSelf);
		}
		Assert.Equal ("Carrot", Get<UILabel> (game.ballItems [2], "lbName").text);
		// Buying ball 2 with 350 coins changes nothing. Ball 1 then costs 300, leaves 50 coins and
		// is put in use at once.
		Do ("BuyBall 2");
		Assert.Equal (350, game.Coin);
		Assert.False (game.hasBall (2));
		Do ("BuyBall 1");
		Assert.Equal ("50", game.lbCoin.text);
		Assert.Equal ("USING", Use (1).text);
		Assert.Equal ("USE", Use (0).text);
		// Choosing locked ball 5 is ignored and owned ball 0 is chosen. Ball index 1 then plays
		// with the sprite "Ball 2".
		Do ("ball 5", "ball 0");
		Assert.Equal (0, game.UsingBall);
		Do ("ball 1", "ClickShowMenu", "ClickPlay", "chapter 0", "level 0", "TouchToAddBall");
		Assert.Equal ("Ball 2", game.playingBallList [0].sprRend.sprite.name);
	}

	[Fact]
	public void VideosAreCountedPerBallUpToItsPrice ()
	{
		Start ();
		// Videos count only for their own ball. The third video for ball 3 unlocks it and puts it
		// in use.
		Do ("ClickShop", "WatchVideoBall 3", "WatchVideoBall 3");
		Assert.Equal (2, game.GetVideoWatchAmount (3));
		Assert.Equal (0, game.GetVideoWatchAmount (4));
		Assert.False (game.hasBall (3));
		Do ("WatchVideoBall 3");
		Assert.True (game.hasBall (3));
		Assert.Equal ("USING", Use (3).text);
	}

	[Fact]
	public void RandomBallForCoinsIsOneNotYetOwned ()
	{
		PlayerPrefs.SetInt ("Coin", 2100);
		// Ten of the twelve balls are owned, so the random ball must be 7 or 11. It costs 2000 of
		// the 2100 coins.
		PlayerPrefs.SetString ("UnlockedBall", "0:1:2:3:4:5:6:8:9:10");
		Start ();
		Do ("ClickShop", "UseCoinGetRandomBall");
		Assert.Equal (100, game.Coin);
		// While the roll runs, the back and buy buttons are hidden. Eight seconds end it with the
		// unlock dialog.
		Assert.False (game.backButton.activeSelf);
		Assert.False (game.groupBuy.activeSelf);
		Do ("wait 8");
		Assert.True (game.unlockDialog.activeSelf);
		Assert.Contains (game.UsingBall, new[] { 7, 11 });
		string name = game.ballItems [game.UsingBall].data.name;
		Assert.Equal ("You got " + name, game.lbDescUnlock.text);
		Assert.Equal (name, game.sprBall.spriteName);
		Assert.True (game.backButton.activeSelf);
		// Retrying with 100 coins takes nothing and unlocks nothing, so 11 balls stay owned.
		Do ("HideUnlockDialog", "UseCoinGetRandomBall", "wait 8");
		Assert.Equal (100, game.Coin);
		Assert.False (game.unlockDialog.activeSelf);
		Assert.Equal (11, game.UnlockedBall.Count);
	}

	[Fact]
	public void EveryFifthRewardedVideoUnlocksARandomBall ()
	{
		Start ();
		// Four videos show 4/5. The fifth resets the counter to 0/5 and, after the roll, unlocks a
		// second ball.
		Do ("ClickShop", "UseVideoGetRandomBall", "UseVideoGetRandomBall", "UseVideoGetRandomBall", "UseVideoGetRandomBall");
		Assert.Equal ("4/5", game.lbVideoWatched.text);
		Assert.Contains ("RewardedVideoAdRewardedEvent", log.ToString ());
		Assert.Single (game.UnlockedBall);
		Do ("UseVideoGetRandomBall");
		Assert.Equal ("0/5", game.lbVideoWatched.text);
		Do ("wait 8");
		Assert.Equal (2, game.UnlockedBall.Count);
		Assert.Equal ("You got " + game.ballItems [game.UsingBall].data.name, game.lbDescUnlock.text);
	}

	[Fact]
	public void InterstitialsShowAtMostOncePerInterval ()
	{
		Start ();
		Do ("ClickSetting", "ClickShowMenu", "ClickSetting");
		Assert.Single (Interstitials ());
		// Running the engine for GlobalVariable.timerad lets the next settings visit show a second
		// interstitial.
		Engine.Run (GlobalVariable.timerad);
		Do ("ClickShowMenu", "ClickSetting");
		Assert.Equal (2, Interstitials ().Count);
	}

	List<string> Interstitials ()
	{
		// Counts the log lines that begin with the interstitial message.
		return new List<string> (log.ToString ().Split ('\n')).FindAll (l => l.StartsWith ("IronSource: interstitial shown"));
	}
}
