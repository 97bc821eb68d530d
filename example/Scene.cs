// The host's part: builds, in its plainest form, what the game's scene holds (the UI root with every
// panel, the game's scripts, the prefabs and the data). Art is blank: sprites and clips are named
// placeholders.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Shared state between the builder and Program: Load replaces root, game, daily and buttons on
/// every call, and Program reads them to print the screen, find items and press buttons.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The UI Root made by Build; Program.Print walks only its children, so objects built here
	/// without a parent, such as the prefabs and the level objects, never print.
	/// </summary>
	public static GameObject root;
	/// <summary>
	/// Set near the start of Build because Tie falls back to it and every Build step writes its
	/// widgets into its fields.
	/// </summary>
	public static Game game;
	/// <summary>
	/// Made in Build before BuildMenu and BuildDaily, which both write into it.
	/// </summary>
	public static DailyBonus daily;
	// Each button: the object the player presses, and the handler it calls on its script (with its
	// argument), as the game's NGUI buttons do.
	public static List<(GameObject button, MonoBehaviour script, string method, object arg)> buttons;

	/// <summary>
	/// A ball's index here is its id everywhere: the shop's BallData list, the shop items and the
	/// prefab's sprite list all take their length from this array, so each name added adds one of
	/// each (12 now).
	/// </summary>
	static readonly string[] ballNames = { "Ball 1", "Ball 2", "Carrot", "Ring", "Smile", "Basketball", "Diamond", "Star", "Billard", "Balloon", "WC", "Heart" };

	public static void Load ()
	{
		// Build must finish before the root goes to Engine.Load; it starts a new buttons list, so
		// handlers tied by an earlier build are no longer found by Program.Press.
		root = Build ();
		Engine.Load (root);
	}

	// The N-th chapter item, level item or shop ball, when it is on the screen; else null.
	public static GameObject Item (string kind, int n)
	{
		// Any kind other than "chapter" or "ball" reads the levelItems field by name through Get,
		// so that field must exist on Game under that exact name.
		IList items = kind == "chapter" ? game.chapterItems : kind == "ball" ? game.ballItems : (IList)Get (game, "levelItems");
		// A null list or an index out of range gives null rather than throwing; with 12 shop
		// balls, "ball 12" gives null.
		if (items == null || n < 0 || n >= items.Count)
			return null;
		// Each entry is a Component; its GameObject is what Program sends ClickItem to.
		GameObject item = ((Component)items [n]).gameObject;
		// An item in a hidden panel counts as off screen, because activeInHierarchy is false when
		// any parent is inactive.
		return item.activeInHierarchy ? item : null;
	}

	public static object Get (object target, string field)
	{
		// Looks the field up on the object's runtime type, public or not; if no field of that name
		// is found, GetField gives null and the GetValue call throws.
		return target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue (target);
	}

	static void Set (object target, string field, object value)
	{
		// Same lookup as Get; the value must also be assignable to the field's type, or SetValue
		// throws an ArgumentException.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}

	static GameObject Go (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject (name);
		// The parent is set before localPosition so the zero is measured from the parent, putting
		// every built object at its parent's origin unless it is moved later.
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		// Activity is set last; an object built inactive hides its whole subtree from
		// Program.Print and from Program.Press, which checks activeInHierarchy.
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, Transform parent, bool active = true) where T : Component, new ()
	{
		return Go (name, parent, active).AddComponent<T> ();
	}

	static UILabel Label (string name, Transform parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel> (name, parent, active);
		// The text defaults to empty, and Program.Print skips labels with empty text, so a label
		// built without text prints nothing until its text is set.
		label.text = text;
		return label;
	}

	static UISprite Sprite (string name, Transform parent, string sprite = "", bool active = true)
	{
		UISprite s = Add<UISprite> (name, parent, active);
		// An empty sprite name still prints, as "path []", because Program.Print checks only
		// enabled and alpha for sprites.
		s.spriteName = sprite;
		return s;
	}

	// Ties the object to the handler it calls when pressed; the script is the Game unless named.
	static T Tie<T> (T c, string method, object arg = null, MonoBehaviour script = null) where T : Component
	{
		// Program.Press sends method with arg to the script's GameObject and takes the first
		// active entry in this list that matches, so when buttons share a handler, as Replay,
		// ClickShowLevel and ClickShowMenu do, the one tied earlier in Build wins while both are
		// on screen.
		buttons.Add ((c.gameObject, script ?? game, method, arg));
		return c;
	}

	// A TweenScale and a TweenAlpha, waiting to be played.
	static GameObject Tweens (GameObject go)
	{
		// Disabled so the stub UITweener's Update does not advance them until PlayForward enables
		// them.
		go.AddComponent<TweenScale> ().enabled = false;
		go.AddComponent<TweenAlpha> ().enabled = false;
		return go;
	}

	static AudioClip Clip (string name, float length)
	{
		// Only a name and a length in seconds; the three music tracks run 95, 80 and 70 seconds.
		return new AudioClip { name = name, length = length };
	}

	static GameObject Build ()
	{
		// The root has no parent and sits at the world origin, so a child's world x equals its
		// local x while the objects between stay at their zero positions.
		GameObject ui = new GameObject ("UI Root");
		// Started before any Tie call, since Tie appends to it.
		buttons = new List<(GameObject, MonoBehaviour, string, object)> ();
		Transform r = ui.transform;
		GameObject gameObject = Go ("Game", r);
		game = gameObject.AddComponent<Game> ();
		game.musicSource = Add<AudioSource> ("Music", gameObject.transform);
		game.soundSource = Add<AudioSource> ("Sound", gameObject.transform);
		game.musicClips = new AudioClip[] { Clip ("Track 1", 95), Clip ("Track 2", 80), Clip ("Track 3", 70) };
		game.addBallClip = Clip ("Add Ball", 0.3f);
		game.failClip = Clip ("Fail", 1);
		game.victoryClip = Clip ("Victory", 2);
		game.buttonClickClip = Clip ("Click", 0.2f);
		daily = Add<DailyBonus> ("Daily Bonus", r);
		// The ad and billing scripts are only added; nothing here keeps a reference to them.
		Add<ShowAdmob> ("Ads", r);
		Add<PurchaseInappHandler> ("Billing", r);
		game.casualAtlas = Add<UIAtlas> ("Casual Atlas", r);
		game.advanceAtlas = Add<UIAtlas> ("Advanced Atlas", r);

		// The coin label sits directly under the root, outside every panel, so it prints whenever
		// it has text, whichever panel is open.
		game.lbCoin = Label ("Coin", r);
		game.anchorwidget = Add<UIWidget> ("Banner Room", r);
		// Order matters: BuildMenu creates the three card label arrays with slot 1 empty and
		// BuildPlaying fills slot 1, so swapping them throws a NullReferenceException; of the
		// panels only the menu is built active, so it is the first screen printed.
		BuildMenu (r);
		BuildPlaying (r);
		BuildEnd (r);
		BuildShop (r);
		BuildSettings (r);
		BuildCards (r);
		BuildDaily (r);

		// Hidden at start; its three answers can be pressed only once the panel is activated.
		game.ratePanel = Go ("Rate", r, false);
		Label ("Ask", game.ratePanel.transform, "Enjoying the game? Rate it for 500 coins!");
		Tie (Label ("Rate Now", game.ratePanel.transform, "RATE NOW"), "RateNow");
		Tie (Label ("Later", game.ratePanel.transform, "LATER"), "Later");
		Tie (Label ("Never", game.ratePanel.transform, "NEVER"), "Never");

		game.removeAdsObject = Go ("Remove Ads", r, false);
		game.removeAdsDialog = Tweens (Go ("Dialog", game.removeAdsObject.transform));
		Label ("Ask", game.removeAdsDialog.transform, "Remove all ads for $3.99?");
		Tie (Label ("Confirm", game.removeAdsDialog.transform, "BUY"), "ConfirmRemove");
		Tie (Label ("Close", game.removeAdsDialog.transform, "CLOSE"), "HidePanelRemoveAds");

		// Three flying coins, each with a disabled TweenPosition and a TweenAlpha whose from stays
		// 1 and to is 0, so the fade takes alpha from 1 to 0 as the tween value goes from 0 to 1,
		// 0.5 half way.
		game.coins = new TweenPosition[3];
		GameObject coins = Go ("Flying Coins", r);
		for (int i = 0; i < game.coins.Length; i++) {
			game.coins [i] = Add<TweenPosition> ("Coin " + (i + 1), coins.transform);
			game.coins [i].enabled = false;
			TweenAlpha fade = game.coins [i].gameObject.AddComponent<TweenAlpha> ();
			fade.enabled = false;
			fade.to = 0;
			UISprite coin = game.coins [i].gameObject.AddComponent<UISprite> ();
			coin.spriteName = "Coin";
			// Starting at alpha 0 keeps the coins out of Program.Print until a tween raises it.
			coin.alpha = 0;
		}

		// Both prefabs are built without a parent, outside the root, so they never appear in the
		// printed screen.
		game.ballPrefab = BallPrefab ();
		game.levelSelectPrefab = LevelItemPrefab ();
		// Each MakeLevel call takes pack, id, the order of path indices and one loop of node
		// positions per path; level 0-7 has four squares and turns through paths 0 to 3 once each.
		Set (game, "casualLevelList", new Level[] {
			MakeLevel (0, 0, new[] { 0, 1 }, Square (-1.5f, 1), Square (1.5f, 1)),
			MakeLevel (0, 1, new[] { 0, 1 }, new[] { new Vector3 (-2, 0), new Vector3 (2, 0) }, new[] { new Vector3 (0, -2), new Vector3 (0, 2) }),
			MakeLevel (0, 2, new[] { 1, 0 }, Square (-1.5f, 1), Square (1.5f, 1)),
			MakeLevel (0, 3, new[] { 0, 1, 2 }, Square (-1.5f, 1), Square (1.5f, 1), Square (0, -2)),
			MakeLevel (0, 4, new[] { 2, 1, 0 }, Square (-1.5f, 1), Square (1.5f, 1), Square (0, -2)),
			MakeLevel (0, 5, new[] { 1, 2, 0, 1 }, Square (-1.5f, 1), Square (1.5f, 1), Square (0, -2)),
			MakeLevel (0, 6, new[] { 0, 1, 2, 3 }, Square (-1.5f, 1), Square (1.5f, 1), Square (-1.5f, -2), Square (1.5f, -2)),
		});
		Level bomb = MakeLevel (1, 0, new[] { 0, 1 }, Square (-1.5f, 1), Square (1.5f, 1), Square (0, -2));
		// preDefinedTransform is swapped from MakeLevel's empty array for one transform: the first
		// child of the third path, which is Node 1 at local (-0.5, -2.5), since Square (0, -2)
		// starts at its bottom-left corner and nodes are added before the arrow.
		bomb.preDefinedTransform = new Transform[] { bomb.paths [2].transform.GetChild (0) };
		Set (game, "advancedLevelList", new Level[] { bomb, MakeLevel (1, 1, new[] { 0, 1, 2 }, Square (-1.5f, 1), Square (1.5f, 1), Square (0, -2)) });

		// Three chapters, as many as the chapter items BuildMenu makes.
		Set (game, "chapterList", new ChapterData[] {
			new ChapterData { id = 0, chapterName = "Casual" },
			new ChapterData { id = 1, chapterName = "Advanced" },
			new ChapterData { id = 2, chapterName = "Expert" },
		});
		return ui;
	}

	static void BuildMenu (Transform r)
	{
		// The menu panel starts active with Main shown and the Chapters and Levels screens hidden,
		// so only Main's buttons can be pressed at start.
		game.menuPanel = Go ("Menu", r);
		Transform main = Go ("Main", game.menuPanel.transform).transform;
		Set (game, "menuObject", main.gameObject);
		// The same Main object goes to Game's menuObject and to DailyBonus's outmenuGame.
		daily.outmenuGame = main.gameObject;
		// In the stub, Reposition lays active children 200 apart in build order; with all seven
		// buttons active Restore lands at x 1200, and a hidden No Ads shifts Rate, More Games and
		// Restore one cell left.
		game.gridMenu = Add<UIGrid> ("Buttons", main);
		Tie (Label ("Play", game.gridMenu.transform, "PLAY"), "ClickPlay");
		Tie (Label ("Shop", game.gridMenu.transform, "SHOP"), "ClickShop");
		Tie (Label ("Setting", game.gridMenu.transform, "SETTING"), "ClickSetting");
		// The No Ads button's object is also kept in objectButtonNoAds.
		game.objectButtonNoAds = Tie (Label ("No Ads", game.gridMenu.transform, "NO ADS"), "ShowPanelRemoveAds").gameObject;
		Tie (Label ("Rate", game.gridMenu.transform, "RATE"), "ClickRate");
		Tie (Label ("More Games", game.gridMenu.transform, "MORE GAMES"), "ClickMoreGames");
		Tie (Label ("Restore", game.gridMenu.transform, "RESTORE"), "RestorePurchase");
		game.menuEffect = Add<ParticleSystem> ("Effect", main);
		// Each card array pairs the menu's count label in slot 0 with the in-play card button that
		// BuildPlaying puts in slot 1; all three menu labels open the card panel and are built
		// without text, so they print only once it is set.
		game.skipballLabels = new UILabel[] { Tie (Label ("Skip Ball Cards", main), "ShowCardPanel"), null };
		game.slowballLabels = new UILabel[] { Tie (Label ("Slow Cards", main), "ShowCardPanel"), null };
		game.passlevelLabels = new UILabel[] { Tie (Label ("Pass Level Cards", main), "ShowCardPanel"), null };

		GameObject chapters = Go ("Chapters", game.menuPanel.transform, false);
		Set (game, "selectChapterObject", chapters);
		game.scrviewChapter = Add<UIScrollView> ("Grid", chapters.transform);
		game.grdChapter = game.scrviewChapter.gameObject.AddComponent<UIGrid> ();
		// List order is what Scene.Item indexes, so "chapter 0" clicks the object named Chapter 1.
		game.chapterItems = new List<ChapterSelectItem> ();
		for (int i = 0; i < 3; i++) {
			ChapterSelectItem item = Add<ChapterSelectItem> ("Chapter " + (i + 1), game.grdChapter.transform);
			item.lbName = Label ("Name", item.transform);
			item.lbprogress = Label ("Progress", item.transform);
			game.chapterItems.Add (item);
		}
		Tie (Label ("Back", chapters.transform, "BACK"), "ClickShowOutMenu");

		GameObject levels = Go ("Levels", game.menuPanel.transform, false);
		Set (game, "selectLevelObject", levels);
		game.scrviewLevel = Add<UIScrollView> ("Grid", levels.transform);
		game.grdLevel = game.scrviewLevel.gameObject.AddComponent<UIGrid> ();
		// The level grid gets UICenterOnChild, but no level items are built into it here.
		game.scrviewLevel.gameObject.AddComponent<UICenterOnChild> ();
		// Back from Levels calls ClickPlay, the same handler as the menu's Play; Press takes
		// whichever of the two is active, Play first in list order.
		Tie (Label ("Back", levels.transform, "BACK"), "ClickPlay");
	}

	static void BuildPlaying (Transform r)
	{
		game.playingPanel = Go ("Playing", r, false);
		// The Playing panel itself is the button, so TouchToAddBall can be pressed whenever the
		// panel is active, whatever else is shown.
		Tie (game.playingPanel.transform, "TouchToAddBall");
		Transform p = game.playingPanel.transform;
		game.lbCurrentLevel = Label ("Level", p);
		game.lbCount = Label ("Count", p);
		// The count label carries TweenScale, TweenAlpha and TweenPosition, all three disabled.
		Tweens (game.lbCount.gameObject).AddComponent<TweenPosition> ().enabled = false;
		game.lbDoneOrNot = Label ("Result", p);
		game.grdBall = Add<UIGrid> ("Balls", p);
		game.grdBall.gameObject.AddComponent<UISprite> ().spriteName = "Khung bong";
		game.balls = new UISprite[4];
		// Four slots in the ball grid, each with its own disabled TweenScale and an inactive
		// Skipped mark that prints only once activated.
		for (int i = 0; i < game.balls.Length; i++) {
			game.balls [i] = Sprite ("Ball " + (i + 1), game.grdBall.transform);
			game.balls [i].gameObject.AddComponent<TweenScale> ().enabled = false;
			Sprite ("Skipped", game.balls [i].transform, "Skip mark", false);
		}
		Transform cards = Go ("Cards", p).transform;
		// Fills slot 1 of the arrays BuildMenu made; the card buttons sit under Cards in the
		// Playing panel.
		game.skipballLabels [1] = Tie (Label ("Skip Ball", cards), "useSkipBallCard");
		game.slowballLabels [1] = Tie (Label ("Slow", cards), "useSlowCard");
		game.passlevelLabels [1] = Tie (Label ("Pass Level", cards), "usePassLevelCard");
		Tie (Label ("Pause", p, "PAUSE"), "PauseGame");

		// The pause dialog lives inside the Playing panel, so its buttons need both objects
		// active.
		game.pauseDailog = Go ("Pause Dialog", p, false);
		game.dialogPause = Tweens (Go ("Dialog", game.pauseDailog.transform));
		Label ("Title", game.dialogPause.transform, "PAUSED");
		Tie (Label ("Resume", game.dialogPause.transform, "RESUME"), "ResumeGame");
		Tie (Label ("Replay", game.dialogPause.transform, "REPLAY"), "Replay");
		Tie (Label ("Levels", game.dialogPause.transform, "LEVELS"), "ClickShowLevel");
		Tie (Label ("Home", game.dialogPause.transform, "HOME"), "ClickShowMenu");
	}

	static void BuildEnd (Transform r)
	{
		// The end panel starts hidden; the Done and Fail groups are both built active, so which of
		// them shows is left to the game.
		game.endgamePanel = Go ("End", r, false);
		Transform e = game.endgamePanel.transform;
		game.lbdesc = Label ("Result", e);
		game.iconCoin = Sprite ("Coin", e, "Coin");
		game.grdScore = Add<UIGrid> ("Score", e);
		game.lbCompleteTime = Label ("Time", game.grdScore.transform);
		// TweenColor writes the whole color of the sprite added below, alpha included, so playing
		// it can change whether New Best prints.
		game.highScoreTween = Add<TweenColor> ("New Best", game.grdScore.transform);
		game.highScoreTween.enabled = false;
		game.highScoreTween.gameObject.AddComponent<UISprite> ().spriteName = "High score";
		game.grdButtonEnd = Add<UIGrid> ("Buttons", e);
		game.groupDone = Go ("Done", game.grdButtonEnd.transform);
		game.buttonNext = Tie (Label ("Next", game.groupDone.transform, "NEXT"), "NextLevel").gameObject;
		game.buttonShare = Tie (Label ("Share", game.groupDone.transform, "SHARE"), "ShareFacebook").gameObject;
		Tie (Label ("Screenshot", game.groupDone.transform, "SCREENSHOT"), "TakeScreenShot");
		game.groupFail = Go ("Fail", game.grdButtonEnd.transform);
		game.buttonReplay = Tie (Label ("Replay", game.groupFail.transform, "REPLAY"), "Replay").gameObject;
		// The Levels button sits in the button grid beside the two groups, so the stub's
		// Reposition gives it the third cell when both groups are active.
		Tie (Label ("Levels", game.grdButtonEnd.transform, "LEVELS"), "ClickShowLevel");
	}

	static void BuildShop (Transform r)
	{
		BallData[] ballList = new BallData[ballNames.Length];
		// Prices grow with the index: ball i costs 300*i coins and 2 + i/2 videos by integer
		// division, so ball 0 is 0 coins and 2 videos, ball 5 is 1500 and 4, ball 11 is 3300 and
		// 7.
		for (int i = 0; i < ballList.Length; i++)
			ballList [i] = new BallData { id = i, name = ballNames [i], priceCoin = 300 * i, priceInapp = 0.99f, priceVideo = 2 + i / 2, radius = 0.25f, speed = 2 };
		// Set before the items are built because their Buy and Video labels read these prices.
		Set (game, "ballList", ballList);
		game.shopObject = Go ("Shop", r, false);
		Transform s = game.shopObject.transform;
		game.scrviewShop = Add<UIScrollView> ("Grid", s);
		game.grdShop = game.scrviewShop.gameObject.AddComponent<UIGrid> ();
		game.ballItems = new List<BallSelectItem> ();
		for (int i = 0; i < ballNames.Length; i++) {
			BallSelectItem item = Add<BallSelectItem> ("Ball " + (i + 1), game.grdShop.transform);
			Set (item, "sprBG", Sprite ("Background", item.transform));
			Set (item, "sprIcon", Sprite ("Icon", item.transform));
			Set (item, "sprIconLock", Sprite ("Locked Icon", item.transform));
			// Buy and Video sit under the lock sprite, so they can be pressed only while the lock
			// is active.
			Transform locker = Sprite ("Lock", item.transform, "Lock").transform;
			Set (item, "locker", locker.gameObject);
			// Tied with arg i as an int, so "BuyBall 3" reaches item 3: the parsed number and the
			// arg are both boxed ints, and Equals compares their values.
			Tie (Label ("Buy", locker, "BUY " + ballList [i].priceCoin), "BuyBall", i);
			Tie (Label ("Video", locker, ballList [i].priceVideo + " VIDEOS"), "WatchVideoBall", i);
			Set (item, "lbName", Label ("Name", item.transform));
			Set (item, "lbUse", Label ("Use", item.transform));
			game.ballItems.Add (item);
		}
		game.groupBuy = Go ("Buy", s);
		Tie (Label ("Random Ball", game.groupBuy.transform, "RANDOM BALL 2000"), "UseCoinGetRandomBall");
		// The Videos label is itself the random-ball-by-video button and is built without text.
		game.lbVideoWatched = Tie (Label ("Videos", game.groupBuy.transform), "UseVideoGetRandomBall");
		game.backButton = Tie (Label ("Back", s, "BACK"), "ClickShowMenu").gameObject;

		// The unlock dialog hangs from the root, not the shop, so hiding the shop does not hide
		// it.
		game.unlockDialog = Go ("Unlock", r, false);
		game.dialogCongrat = Tweens (Go ("Dialog", game.unlockDialog.transform));
		game.sprBall = Sprite ("Ball", game.dialogCongrat.transform);
		game.lbDescUnlock = Label ("Description", game.dialogCongrat.transform);
		Tie (Label ("OK", game.dialogCongrat.transform, "OK"), "HideUnlockDialog");
	}

	static void BuildSettings (Transform r)
	{
		game.settingObject = Go ("Settings", r, false);
		game.dialogOptions = Tweens (Go ("Dialog", game.settingObject.transform));
		// The Sound and Music sprites are the buttons; each holds a State label and a Knob sprite
		// with its own State label, none of which are tied.
		game.sprSound1 = Tie (Sprite ("Sound", game.dialogOptions.transform), "ClickSound");
		game.lbSound1 = Label ("State", game.sprSound1.transform);
		game.sprMusic1 = Tie (Sprite ("Music", game.dialogOptions.transform), "ClickMusic");
		game.lbMusic1 = Label ("State", game.sprMusic1.transform);
		game.sprSound2 = Sprite ("Knob", game.sprSound1.transform);
		game.lbSound2 = Label ("State", game.sprSound2.transform);
		game.sprMusic2 = Sprite ("Knob", game.sprMusic1.transform);
		game.lbMusic2 = Label ("State", game.sprMusic2.transform);
		// Close calls ClickShowMenu, as the shop's Back and the pause dialog's Home do.
		Tie (Label ("Close", game.dialogOptions.transform, "CLOSE"), "ClickShowMenu");
	}

	static void BuildCards (Transform r)
	{
		// Four arrays indexed by card id; the loop runs over names, so each of the others needs at
		// least as many entries.
		string[] names = { "Skip Ball", "Slow", "Pass Level" };
		string[] descriptions = { "Skips the next ball", "Slows every ball down", "Passes the level at once" };
		string[] icons = { "Ball kick luc duoc chon", "ocsento", "Next level Icon" };
		float[] prices = { 1.99f, 0.99f, 2.99f };
		game.cardPanel = Go ("Cards", r, false);
		game.centerCard = Add<UICenterOnChild> ("Center", game.cardPanel.transform);
		for (int i = 0; i < names.Length; i++) {
			CardSelectItem card = Add<CardSelectItem> (names [i], game.centerCard.transform);
			// Cards stand one unit apart; with the panel at the origin, the stub's CenterOn for
			// card 2 moves Center to x = -2, bringing card 2 to x = 0.
			card.transform.localPosition = new Vector3 (i, 0);
			card.id = i;
			card.cardName = names [i];
			card.cardDesc = descriptions [i];
			card.cardPrice = prices [i];
			card.sprBGCard = Sprite ("Background", card.transform, "O da chon");
			card.sprIconCard = Sprite ("Icon", card.transform, icons [i]);
		}
		game.lbNameCard = Label ("Name", game.cardPanel.transform);
		game.lbDescCard = Label ("Description", game.cardPanel.transform);
		game.lbPriceCard = Label ("Price", game.cardPanel.transform);
		Tie (Label ("Buy", game.cardPanel.transform, "BUY"), "BuyCard");
		Tie (Label ("Close", game.cardPanel.transform, "CLOSE"), "HideCardPanel");
	}

	static void BuildDaily (Transform r)
	{
		// Seven prize texts make seven day items, Day 1 to Day 7; the texts are labels only and
		// grant nothing here.
		string[] prizes = { "+100", "+200", "+2 Skip Ball", "+300", "+2 Slow", "+200", "+2 Pass Level" };
		daily.game = game;
		daily.dailyPanel = Go ("Daily", r, false);
		daily.dialogDaily = Tweens (Go ("Dialog", daily.dailyPanel.transform));
		daily.dailyItems = new Transform[prizes.Length];
		for (int i = 0; i < prizes.Length; i++) {
			Transform day = Go ("Day " + (i + 1), daily.dialogDaily.transform).transform;
			Label ("Prize", day, prizes [i]);
			// Each day's Tick starts inactive, carrying its own disabled tweens.
			Tweens (Sprite ("Tick", day, "Tick", false).gameObject);
			Label ("Day", day, "Day " + (i + 1));
			daily.dailyItems [i] = day;
		}
		// The only button tied to a script other than Game: CollectPrize goes to the DailyBonus
		// object.
		daily.collectButton = Tie (Label ("Collect", daily.dialogDaily.transform, "COLLECT"), "CollectPrize", null, daily).gameObject;
	}

	static LevelSelectItem LevelItemPrefab ()
	{
		// Built without a parent; four fields are filled by name through Set and locker directly.
		LevelSelectItem item = new GameObject ("Level").AddComponent<LevelSelectItem> ();
		Set (item, "sprBG", Sprite ("Background", item.transform));
		Set (item, "iconMap", Sprite ("Map", item.transform));
		Set (item, "lbLevel", Label ("Number", item.transform));
		Set (item, "lbPassed", Label ("Passed", item.transform));
		item.locker = Sprite ("Lock", item.transform, "Lock").gameObject;
		return item;
	}

	// The ball: 12 sprites and a bomb, 7 idle particles and 7 trails (each with an inner trail),
	// victory particles, a circle collider and a body without gravity.
	static Ball BallPrefab ()
	{
		GameObject go = new GameObject ("Ball");
		Ball ball = go.AddComponent<Ball> ();
		// Speed 2 and, below, radius 0.25 match the speed and radius every BallData gets in
		// BuildShop.
		ball.speed = 2;
		ball.sprRend = go.AddComponent<SpriteRenderer> ();
		go.AddComponent<CircleCollider2D> ().radius = 0.25f;
		go.AddComponent<Rigidbody2D> ().gravityScale = 0;
		// Sprite i carries ball i's name from ballNames.
		ball.listSprites = new Sprite[ballNames.Length];
		for (int i = 0; i < ballNames.Length; i++)
			ball.listSprites [i] = new Sprite { name = ballNames [i] };
		ball.sprBomb = new Sprite { name = "Bomb" };
		ball.idleParticles = new ParticleSystem[7];
		ball.trails = new TrailRenderer[7];
		for (int i = 0; i < 7; i++) {
			ball.idleParticles [i] = Add<ParticleSystem> ("Idle " + (i + 1), go.transform);
			ball.trails [i] = Add<TrailRenderer> ("Trail " + (i + 1), go.transform);
			// Each trail's Inner child starts disabled, as does the trail itself.
			Add<TrailRenderer> ("Inner", ball.trails [i].transform).enabled = false;
			ball.trails [i].enabled = false;
		}
		ball.victoryParticles = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
			ball.victoryParticles [i] = Add<ParticleSystem> ("Victory " + (i + 1), go.transform);
		return ball;
	}

	static Vector3[] Square (float x, float y)
	{
		// Corners of a unit square around (x, y), counter-clockwise from the bottom-left: Square
		// (-1.5f, 1) gives (-2, 0.5), (-1, 0.5), (-1, 1.5), (-2, 1.5).
		return new[] { new Vector3 (x - 0.5f, y - 0.5f), new Vector3 (x + 0.5f, y - 0.5f), new Vector3 (x + 0.5f, y + 0.5f), new Vector3 (x - 0.5f, y + 0.5f) };
	}

	// A level prefab: each loop a path of nodes with its arrow; order gives the paths' turns.
	static Level MakeLevel (int pack, int id, int[] order, params Vector3[][] loops)
	{
		// The name takes the pack, then id + 1, so pack 0 id 0 is "Level 0-1".
		Level level = new GameObject ("Level " + pack + "-" + (id + 1)).AddComponent<Level> ();
		level.levelPack = pack;
		level.levelID = id;
		// Copied into a new list, so the level does not share the caller's array.
		level.pathids = new List<int> (order);
		level.paths = new List<Path> ();
		// Starts empty; Build swaps it only for the advanced pack's first level.
		level.preDefinedTransform = new Transform[0];
		for (int k = 0; k < loops.Length; k++) {
			Path path = Add<Path> ("Path " + (k + 1), level.transform);
			// The LineRenderer is added with no points set here.
			path.gameObject.AddComponent<LineRenderer> ();
			for (int j = 0; j < loops [k].Length; j++)
				Go ("Node " + (j + 1), path.transform).transform.localPosition = loops [k] [j];
			Transform arrow = Go ("Arrow", path.transform).transform;
			Go ("Head", arrow);
			Add<SpriteRenderer> ("Glow", arrow);
			Go ("Hint", arrow);
			level.paths.Add (path);
		}
		return level;
	}
}
