/*
 * Checks the state just after Start with stored coins and slow cards: only the main menu shows,
 * the labels read PlayerPrefs, the ad button and menu layout are in their with-ads state, music
 * plays, and the services log their start-up.
 */
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void LoadingTheSceneOpensTheMainMenu ()
	{
		TakenToday ();
		UnityEngine.PlayerPrefs.SetInt ("Coin", 150);
		UnityEngine.PlayerPrefs.SetInt ("SlowCount", 2);
		Start ();
		Assert.True (Find ("Menu/Main").activeInHierarchy);
		foreach (string panel in new[] { "Menu/Chapters", "Menu/Levels", "Playing", "End", "Shop", "Settings", "Cards", "Rate", "Remove Ads", "Unlock", "Daily" })
			Assert.False (Find (panel).activeInHierarchy, panel);
		Assert.Equal ("150", Text ("Coin"));
		Assert.Equal ("0", Text ("Menu/Main/Skip Ball Cards"));
		Assert.Equal ("2", Text ("Menu/Main/Slow Cards"));
		Assert.Equal ("2", Text ("Playing/Cards/Slow"));
		Assert.Equal ("0", Text ("Menu/Main/Pass Level Cards"));
		Assert.True (game.objectButtonNoAds.activeSelf);
		Assert.Equal (140, game.anchorwidget.height);
		Assert.Equal (-430, game.gridMenu.transform.localPosition.y);
		Assert.True (game.musicSource.isPlaying);
		string logs = log.ToString ();
		foreach (string line in new[] { "IronSource: init", "FB: initialized", "BannerView: shown", "OpenIAB: init", "billingSupportedEvent" })
			Assert.Contains (line, logs);
	}
}
