/*
 * Tests the pass, skip and slow cards and the two purchases. The constructor stores card counts in
 * PlayerPrefs, starts the game and opens level 0 of chapter 0, so each test begins inside a level
 * with 2 skip cards, 1 slow card and 1 pass card. Tests drive the game with Do commands and read
 * results from game fields, label paths and the captured log. Purchases fail as unpaid unless
 * OpenIAB.PayNextPurchase is called just before them.
 */
using OnePF;
using UnityEngine;
using Xunit;

public class CardTest : GameTest
{
	public CardTest ()
	{
		// Marks the daily bonus as taken, so the daily panel does not cover the main menu before
		// ClickPlay.
		TakenToday ();
		// Card counts must be in PlayerPrefs before Start, because the game reads them when it
		// starts.
		PlayerPrefs.SetInt ("SkipBallCount", 2);
		PlayerPrefs.SetInt ("SlowCount", 1);
		PlayerPrefs.SetInt ("PassLevelCount", 1);
		Start ();
		Do ("ClickPlay", "chapter 0", "level 0");
	}

	[Fact]
	public void PassLevelCardWinsAtOnceAfterAPlacedBall ()
	{
		// The level has two balls. After one ball is placed, the card finishes the level, so
		// playingBallList ends with 2 entries.
		Do ("TouchToAddBall", "usePassLevelCard");
		Assert.DoesNotContain ("Exception", log.ToString ());
		Assert.Equal ("0", Text ("Playing/Cards/Pass Level"));
		// The count shown in the level and the count shown on the main menu both drop to 0.
		Assert.Equal ("0", Text ("Menu/Main/Pass Level Cards"));
		Assert.Equal ("GREAT!", game.lbDoneOrNot.text);
		Assert.Equal (2, game.playingBallList.Count);
		// Five seconds cover the countdown to the end screen, where the reward and the new best
		// level appear.
		Do ("wait 5");
		Assert.StartsWith ("Great! + ", game.lbdesc.text);
		Assert.Equal (1, game.CasualBestLevel);
	}

	[Fact]
	public void PassLevelCardPassesARepeatedPathWithNoSkipCard ()
	{
		PlayerPrefs.SetInt ("SkipBallCount", 0);
		// A best level of 5 unlocks level 5. With no skip card, the pass card alone must place all
		// 3 balls.
		PlayerPrefs.SetInt ("CurrentBestLevel", 5);
		Do ("PauseGame", "ClickShowLevel", "level 5", "usePassLevelCard");
		Assert.Equal ("GREAT!", game.lbDoneOrNot.text);
		Assert.False (game.cardPanel.activeSelf);
		// Nulls are filtered because skipped balls leave null slots in playingBallList.
		Assert.Equal (3, game.playingBallList.FindAll (b => b != null).Count);
		Do ("wait 5");
		Assert.Equal (6, game.CasualBestLevel);
	}

	[Fact]
	public void SkipCardSkipsAtMostAllPathsButOne ()
	{
		// The first skip uses one of the 2 cards, shows the first ball's child marker and leaves a
		// null at index 0.
		Do ("useSkipBallCard");
		Assert.Equal ("1", Text ("Playing/Cards/Skip Ball"));
		Assert.True (game.balls [0].transform.GetChild (0).gameObject.activeSelf);
		Assert.True (game.playingBallList [0] == null);
		// Level 0 has two paths, so a second skip is refused: the count stays 1 and no shop opens.
		// One touch then places the last ball and wins.
		Do ("useSkipBallCard");
		Assert.Equal (1, game.SkipBallCount);
		Assert.False (game.cardPanel.activeSelf);
		Do ("TouchToAddBall", "wait 9");
		Assert.StartsWith ("Great! + ", game.lbdesc.text);
	}

	[Fact]
	public void SlowCardSlowsEveryBallUntilTheNextLevel ()
	{
		// The slowed ball's travel over 0.2 seconds is measured.
		Do ("useSlowCard", "TouchToAddBall");
		Assert.Equal ("0", Text ("Playing/Cards/Slow"));
		Ball ball = game.playingBallList [0];
		Vector3 start = ball.transform.position;
		Do ("wait 0.2");
		float slow = Vector3.Distance (start, ball.transform.position);
		// After Replay the ball moves at normal speed, so the ratio of the two distances is the
		// slow factor, 0.6 to 3 decimal places.
		Do ("PauseGame", "Replay", "TouchToAddBall");
		ball = game.playingBallList [0];
		start = ball.transform.position;
		Do ("wait 0.2");
		Assert.Equal (0.6f, slow / Vector3.Distance (start, ball.transform.position), 3);
	}

	[Fact]
	public void CardShopCentresTheCardAndSellsOnlyWhenPaid ()
	{
		// With no pass cards, using one opens the card shop centred on that card.
		PlayerPrefs.SetInt ("PassLevelCount", 0);
		Do ("usePassLevelCard", "wait 0.1");
		Assert.True (game.cardPanel.activeSelf);
		Assert.Equal ("Pass Level", game.lbNameCard.text);
		Assert.Equal ("Passes the level at once", game.lbDescCard.text);
		Assert.Equal ("$2.99", game.lbPriceCard.text);
		// The background sprite names differ between the selected card and the others.
		Assert.Equal ("O da chon", Find ("Cards/Center/Pass Level/Background").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("Nut chua duoc chon", Find ("Cards/Center/Skip Ball/Background").GetComponent<UISprite> ().spriteName);
		Do ("BuyCard");
		// An unpaid purchase logs a failure and adds no cards.
		Assert.Contains ("purchaseFailedEvent: unpaid", log.ToString ());
		Assert.Equal (0, game.PassLevelCount);
		// Payment covers only the next purchase: the first buy adds 5 cards, and the next buy is
		// unpaid and leaves the count at 5.
		OpenIAB.PayNextPurchase ();
		Do ("BuyCard");
		Assert.Equal ("5", Text ("Playing/Cards/Pass Level"));
		Do ("BuyCard");
		Assert.Equal (5, game.PassLevelCount);
		Do ("HideCardPanel");
		Assert.False (game.cardPanel.activeSelf);
	}

	[Fact]
	public void RemoveAdsOnlyWhenPaid ()
	{
		// Opening the remove-ads panel hides the menu effect.
		Do ("PauseGame", "ClickShowMenu", "ShowPanelRemoveAds");
		Assert.True (game.removeAdsObject.activeSelf);
		Assert.False (game.menuEffect.gameObject.activeSelf);
		// Unpaid, ConfirmRemove keeps the ads and the no-ads button. Closing the panel restarts
		// the menu effect.
		Do ("ConfirmRemove");
		Assert.True (game.hasAD);
		Assert.True (game.objectButtonNoAds.activeSelf);
		Do ("HidePanelRemoveAds");
		Assert.False (game.removeAdsObject.activeSelf);
		Assert.True (game.menuEffect.isPlaying);
		// Once paid, the ads, the button and the panel go, and the layout moves from StartTest's
		// values: anchor height 140 becomes 0 and grid y -430 becomes -540.
		OpenIAB.PayNextPurchase ();
		Do ("ShowPanelRemoveAds", "ConfirmRemove");
		Assert.False (game.hasAD);
		Assert.False (game.objectButtonNoAds.activeSelf);
		Assert.False (game.removeAdsObject.activeSelf);
		Assert.Equal (0, game.anchorwidget.height);
		Assert.Equal (-540, game.gridMenu.transform.localPosition.y);
	}

	[Fact]
	public void RestorePurchasesAsksTheStore ()
	{
		// Restoring queries the store inventory, which the log shows as empty.
		Do ("PauseGame", "ClickShowMenu", "RestorePurchase");
		Assert.Contains ("queryInventorySucceededEvent: Inventory []", log.ToString ());
	}
}
