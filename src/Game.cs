/*
 * Runs the whole game loop, moving between a menu, a playing panel and an endgame panel, with
 * every panel and asset wired in from the inspector. A level starts in InitGame from one of two
 * chapter arrays, and each call to AddBall hands a ball to the level. When the level reports it is
 * full, the CallCountDone coroutine counts down, plays the win effects and opens the endgame,
 * whose ShowResult pays coins and unlocks the next level. CallFailed can cut in before the win and
 * end on a failure screen instead; the shared flags done and callingFail decide which outcome
 * holds and block further balls. Coins, best levels, owned balls, card counts, sound, music and
 * the ads flag live in PlayerPrefs behind properties, and most of those setters also refresh
 * labels. Around play sit a ball shop with coin, video and random unlocks, consumable cards, and a
 * rating prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class Game : MonoBehaviour
{
    #region Inspector
    [Header("Global Components")]
    public GameObject menuPanel;
    public GameObject playingPanel;
    public GameObject endgamePanel;
    public GameObject shopObject;
    public GameObject settingObject;
    /// <summary>
    /// Time.time when InitGame last ran; CallCountDone subtracts it to get the completion time.
    /// </summary>
    float timeStartLevel;
    public GameObject dialogOptions;
    public GameObject dialogCongrat;
    public GameObject dialogPause;
	
	public UIAtlas casualAtlas;
	public UIAtlas advanceAtlas;

    [Header("Ingame Components")]
    public Ball ballPrefab;
    [SerializeField] Level[] casualLevelList;
    [SerializeField] Level[] advancedLevelList;
    public UILabel lbCount;
    public UILabel lbDoneOrNot;
    public UILabel lbCurrentLevel;
    public UIGrid grdBall;
    public UISprite[] balls;
    /// <summary>
    /// Handle of the running CallCountDone coroutine, kept so a restart, a new countdown or a
    /// failure can stop it.
    /// </summary>
    Coroutine cCount;
    /// <summary>
    /// Set by coroFailed and cleared by InitGame; while set, AddBall does nothing and CallFailed
    /// starts no second failure.
    /// </summary>
    bool callingFail;
    /// <summary>
    /// True once the level is won or a pass-level card is used; CallFailed returns early on it and
    /// ShowResult uses it to choose between a win and a fail screen.
    /// </summary>
    bool done;
    /// <summary>
    /// The cloned level in play; ClearObjects destroys it, and InitGame replaces it.
    /// </summary>
    Level currentLevel;
    public GameObject pauseDailog;
    /// <summary>
    /// Every ball spawned this level, pre-defined ones included, so ClearObjects can destroy them
    /// and CallCountDone can play win effects on each.
    /// </summary>
    [HideInInspector] public List<Ball> playingBallList;
    /// <summary>
    /// 0 selects the casual chapter and 1 the advanced one; ShowLevelList sets it, and chapter
    /// names, rewards and best levels read it.
    /// </summary>
    public int playingChapter;
    public GameObject cardPanel;
    public UICenterOnChild centerCard;
    public UILabel lbNameCard;
    public UILabel lbDescCard;
    public UILabel lbPriceCard;
    /// <summary>
    /// Child index the card panel centers on when it opens: 0 skip, 1 slow, 2 pass, the same ids
    /// UseCard takes.
    /// </summary>
    int showingID = 0;
    bool showing = false;
    /// <summary>
    /// Skip cards spent in the current level, reset by InitGame and capped at one less than the
    /// level's path count.
    /// </summary>
    int skipCount = 0;
    [Header("Menu Components")]
    public LevelSelectItem levelSelectPrefab;
    public BallSelectItem ballSelectPrefab;
    public UIScrollView scrviewLevel;
    public UIScrollView scrviewShop;
    public UIScrollView scrviewChapter;
    public UIGrid grdLevel;
    public UIGrid grdShop;
    public UIGrid grdChapter;
    public UISprite sprSound1;
    public UISprite sprSound2;
    public UISprite sprMusic1;
    public UISprite sprMusic2;
    public UILabel lbSound1;
    public UILabel lbSound2;
    public UILabel lbMusic1;
    public UILabel lbMusic2;
    public UILabel lbCoin;
    [SerializeField] GameObject menuObject;
    [SerializeField] GameObject selectLevelObject;
    [SerializeField] GameObject selectChapterObject;
    List<LevelSelectItem> levelItems;
    public List<BallSelectItem> ballItems;
    public List<ChapterSelectItem> chapterItems;
    public GameObject childToCenter;
    public GameObject groupBuy;
    public UILabel lbVideoWatched;
    public GameObject backButton;
    public GameObject unlockDialog;
    public UISprite sprBall;
    public UILabel lbDescUnlock;

    [Header("Endgame Components")]
    public UILabel lbdesc;
    [Header("Endgame Components")]
    public UILabel lbCompleteTime;
    public TweenColor highScoreTween;
    public UIGrid grdScore;
    public UISprite iconCoin;
    public UIGrid grdButtonEnd;
    public GameObject buttonNext;
    public GameObject buttonReplay;
    public GameObject groupDone;
    public GameObject groupFail;
    public GameObject buttonShare;
    float levelTime;

    Texture2D screenshotTexture;

    public GameObject removeAdsObject;
    public GameObject removeAdsDialog;
    public ParticleSystem menuEffect;

    public GameObject objectButtonNoAds;
    public UIGrid gridMenu;
    public UIWidget anchorwidget;

    public TweenPosition[] coins;

    [Header("Saved Data")]
    [SerializeField] BallData[] ballList;
    [SerializeField] ChapterData[] chapterList;
    /// <summary>
    /// Reset to 1 by InitGame and lowered to 0.6 by the slow card; it is public so other objects
    /// can read it.
    /// </summary>
    public float globalSpeed = 1;

    public UILabel[] skipballLabels;
    public UILabel[] slowballLabels;
    public UILabel[] passlevelLabels;

    [Header("Sound And Music Data")]
    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] musicClips;
    public AudioClip addBallClip;
    public AudioClip failClip;
    public AudioClip victoryClip;
    public AudioClip buttonClickClip;
	
	public GameObject ratePanel;
    #endregion
    /// <summary>
    /// -1 means no track has been picked yet; Update advances it after each clip ends, so from -1
    /// it would start at clip 0.
    /// </summary>
    int currentMusicID = -1;
    /// <summary>
    /// Endgame screens left before the rating panel shows; it is not saved, so it starts at 10 each
    /// session.
    /// </summary>
    int playCount = 10;
    private void Awake()
    {
        Application.targetFrameRate = 60;

        playingBallList = new List<Ball>();
        StartMenu();

        // A random clip starts first; Update then plays the rest in order from it.
        if (Music)
        {
            currentMusicID = UnityEngine.Random.Range(0, musicClips.Length);
            musicSource.PlayOneShot(musicClips[currentMusicID]);
        }

        // Both the end of a centering and the start of a drag disable UICenterOnChild, so a
        // finished auto-center no longer pulls the list back while the player scrolls.
        grdLevel.GetComponent<UICenterOnChild>().onFinished = OnFinishCenter;

        scrviewLevel.onDragStarted += OnFinishCenter;
        // Each time a card comes to the center, its name, description and price are copied to the
        // labels.
        centerCard.onCenter += OnCenterCard;

        // Assigning each count to itself runs the setters, filling the coin and card labels from
        // saved values.
        Coin = Coin;
        SkipBallCount = SkipBallCount;
        SlowCount = SlowCount;
        PassLevelCount = PassLevelCount;
        // Lays out the main menu for the saved ads flag.
        CheckHasAD();
    }
    /// <summary>
    /// Shared handler for the centering-finished and drag-started events.
    /// </summary>
    private void OnFinishCenter()
    {
        grdLevel.GetComponent<UICenterOnChild>().enabled = false;
    }

    #region show canvas
    /// <summary>
    /// StopAllCoroutines halts any countdown, failure or unlock coroutine, so none of them can open
    /// the endgame after the player has left play.
    /// </summary>
    void ClickShowLevel()
    {
        StopAllCoroutines();
        PlayButtonClick();
        ShowMenu();
        ShowLevelList(playingChapter);
    }
    void ClickShowMenu()
    {
        PlayButtonClick();
        ShowMenu();
        menuObject.SetActive(true);
    }
    /// <summary>
    /// timeScale is set back to 1 because PauseGame sets it to 0, and ClearObjects removes the
    /// level and its balls before the menu shows.
    /// </summary>
    void ShowMenu()
    {
        lbCoin.gameObject.SetActive(true);
        Time.timeScale = 1;
        pauseDailog.SetActive(false);
        ClearObjects();
        menuPanel.SetActive(true);
        playingPanel.SetActive(false);
        endgamePanel.SetActive(false);
        shopObject.SetActive(false);
        settingObject.SetActive(false);
    }
    void ShowPlaying()
    {
        lbCoin.gameObject.SetActive(false);
        menuPanel.SetActive(false);
        playingPanel.SetActive(true);
        endgamePanel.SetActive(false);
        shopObject.SetActive(false);
        settingObject.SetActive(false);
    }
    void ShowEndGame(bool isHighScore, float levelTime)
    {
        lbCoin.gameObject.SetActive(true);
        menuPanel.SetActive(false);
        playingPanel.SetActive(false);
        endgamePanel.SetActive(true);
        shopObject.SetActive(false);
        settingObject.SetActive(false);
        ShowResult(isHighScore, levelTime);
    }
    /// <summary>
    /// A ball passed by a card is destroyed right after it is added, and Unity reports destroyed
    /// objects as null, so null entries are skipped.
    /// </summary>
    void ClearObjects()
    {
        foreach (Ball ball in playingBallList)
        {
            if (ball != null)
            {
                Destroy(ball.gameObject);
            }
        }
        playingBallList.Clear();
        if (currentLevel != null && currentLevel.gameObject != null)
        {
            Destroy(currentLevel.gameObject);
        }
    }
    #endregion
    #region ingame
    /// <summary>
    /// Stops the previous countdown, clears the old level and resets the flags, then clones the
    /// level whose levelID matches. chapterToPlay 0 selects the casual array and 1 the advanced
    /// one.
    /// </summary>
    public void InitGame(int levelToPlay, int chapterToPlay)
    {
        if (cCount != null) StopCoroutine(cCount);
        ShowPlaying();
        done = false;
        callingFail = false;
        lbCount.text = string.Empty;
        lbDoneOrNot.text = string.Empty;
        endgamePanel.SetActive(false);
        ClearObjects();
        skipCount = 0;
        Level[] playChapter = null;
        switch (chapterToPlay)
        {
            case 0:
                playChapter = casualLevelList;
                break;
            case 1:
                playChapter = advancedLevelList;
                break;
        }

        // The match is found by levelID, but the clone is taken with levelToPlay as an array
        // index, so each chapter array is expected to hold its levels with levelID equal to their
        // position.
        foreach (Level l in playChapter)
        {
            if (l.levelID == levelToPlay)
            {
                currentLevel = Instantiate(playChapter[levelToPlay], new Vector3(0, -0.5f,0), Quaternion.identity);
                string chaptername = string.Empty;
                // The chapter name comes from playingChapter, not chapterToPlay.
                if (playingChapter == 0) chaptername = "Casual";
                else chaptername = "Advanced";
                // The label is 1-based: levelToPlay 0 in chapter 1 shows "Level 1 - Advanced".
                lbCurrentLevel.text = "Level " + (levelToPlay + 1) + " - " + chaptername;
                ShowBallCount();
                // Levels with pre-defined positions build their starting balls through
                // RequestPreBall.
                if (currentLevel.preDefinedTransform.Length > 0)
                {
                    currentLevel.CreatePreDefinedBall(this);
                }

                break;
            }
        }
        // Speed and timer are reset after the level exists, so the time measured for the level
        // starts here.
        globalSpeed = 1;
        timeStartLevel = Time.time;
    }
    /// <summary>
    /// The background grows 50 units per path, so 4 paths give a width of 200. Only the first
    /// PathIDSCount icons are shown, each back to its empty sprite with its scale tween reset and
    /// its child marker hidden, so balls must hold at least as many icons as any level has paths.
    /// </summary>
    private void ShowBallCount()
    {
        grdBall.GetComponent<UISprite>().width = currentLevel.PathIDSCount * 50;
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].spriteName = "Bong nho luc chua xuat hien";
            balls[i].gameObject.SetActive(i < currentLevel.PathIDSCount);
            balls[i].GetComponent<TweenScale>().duration = 0.25f;
            balls[i].GetComponent<TweenScale>().to = Vector3.one * 1.4f;
            balls[i].GetComponent<TweenScale>().ResetToBeginning();
            balls[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        grdBall.Reposition();
    }

    void TouchToAddBall()
    {
        AddBall(false);
    }
    /// <summary>
    /// Does nothing once the level takes no more balls or a failure is running. The path icon is
    /// updated from CurrentPathOrderID read before currentLevel.AddBall is called, and its child
    /// marker is shown only for a passed ball.
    /// </summary>
    void AddBall(bool pass, bool instantWin = false)
    {
        if (currentLevel.canAddMoreBall && !callingFail)
        {
            Ball ball = Instantiate(ballPrefab, Vector3.zero, Quaternion.identity);
            ball.transform.localScale = Vector3.one * 0.7f;
            playingBallList.Add(ball);
            ball.game = this;
            ball.SetSprite(UsingBall);
            balls[currentLevel.CurrentPathOrderID].spriteName = "Bong nho " + (currentLevel.CurrentPathOrderID + 1);
            balls[currentLevel.CurrentPathOrderID].GetComponent<TweenScale>().ResetToBeginning();
            balls[currentLevel.CurrentPathOrderID].GetComponent<TweenScale>().PlayForward();
            balls[currentLevel.CurrentPathOrderID].transform.GetChild(0).gameObject.SetActive(pass);
            bool callcount = currentLevel.AddBall(ball);

            // A true result from the level starts the countdown, replacing any that is already
            // running.
            if (callcount)
            {
                if (cCount != null) StopCoroutine(cCount);
                cCount = StartCoroutine(CallCountDone(instantWin));
            }

            PlayAddBall();

            // A passed ball is still handed to the level first, so its path counts, and is then
            // removed from the scene.
            if (pass)
            {
                Destroy(ball.gameObject);
            }
        }
    }

    /// <summary>
    /// Builds a ball like AddBall but leaves registering it with the level to the caller, with no
    /// tween or sound; the second SetSprite argument is true for these pre-made balls.
    /// </summary>
    public Ball RequestPreBall()
    {
        Ball ball = Instantiate(ballPrefab, Vector3.zero, Quaternion.identity);
        ball.transform.localScale = Vector3.one * 0.7f;

        playingBallList.Add(ball);
        ball.game = this;
        ball.SetSprite(UsingBall, true);
        balls[currentLevel.CurrentPathOrderID].spriteName = "Bong nho " + (currentLevel.CurrentPathOrderID + 1);

        return ball;
    }

    /// <summary>
    /// Adds one ball per path until the level can take no more; a path id already used in this
    /// loop is passed with a skip card instead of a second ball, or passed without one where no
    /// skip card can be spent.
    /// </summary>
    public void AddBallToInstantWin()
    {
        List<int> passedids = new List<int>();
        for (int i = 0; i < currentLevel.PathIDSCount && currentLevel.canAddMoreBall; i++)
        {
            // passedids holds the path ids already reached in this loop; if the successive orders
            // carry ids 7, 3, 7, the second 7 is the repeat that takes the skip branch.
            if (passedids.Contains(currentLevel.pathids[currentLevel.CurrentPathOrderID]))
            {
                // A skip card is spent where one is owned and the skip limit allows; otherwise the
                // path is passed free, so the level still completes.
                if (SkipBallCount > 0 && skipCount < currentLevel.PathIDSCount - 1) useSkipBallCard();
                else AddBall(true, true);
            }
            else
            {
                passedids.Add(currentLevel.pathids[currentLevel.CurrentPathOrderID]);
                AddBall(false, true);

            }
        }
    }

    /// <summary>
    /// Counts 3, 2, 1 at one-second steps, replaying the label tweens each time; an instant win
    /// skips straight to the celebration. Each ball then gets a victory particle drawn without
    /// replacement, and the pool refills when it is empty, so with 3 particle types and 4 balls the
    /// first three differ and the fourth draws from the refilled pool.
    /// </summary>
    IEnumerator CallCountDone(bool instantWin)
    {
        //3
        if (!instantWin)
        {
            lbCount.text = "3";
            lbCount.GetComponent<TweenPosition>().ResetToBeginning();
            lbCount.GetComponent<TweenPosition>().PlayForward();
            lbCount.GetComponent<TweenAlpha>().ResetToBeginning();
            lbCount.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(1);
            //2
            lbCount.text = "2";
            lbCount.GetComponent<TweenPosition>().ResetToBeginning();
            lbCount.GetComponent<TweenPosition>().PlayForward();
            lbCount.GetComponent<TweenAlpha>().ResetToBeginning();
            lbCount.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(1);
            //1       
            lbCount.text = "1";
            lbCount.GetComponent<TweenPosition>().ResetToBeginning();
            lbCount.GetComponent<TweenPosition>().PlayForward();
            lbCount.GetComponent<TweenAlpha>().ResetToBeginning();
            lbCount.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(1);
        }
        //Chuc mung
        List<int> winids = new List<int>();
        for (int i = 0; i < playingBallList[0].victoryParticles.Length; i++) winids.Add(i);
        foreach (Ball ball in playingBallList)
        {
            // Passed balls were destroyed when added and are skipped.
            if (ball == null) continue;
            int winid = winids[UnityEngine.Random.Range(0, winids.Count)];
            winids.Remove(winid);
            ball.BallWin(winid);
            if (winids.Count == 0)
            {
                for (int i = 0; i < playingBallList[0].victoryParticles.Length; i++) winids.Add(i);
            }
        }
        lbDoneOrNot.text = "GREAT!";
        lbCount.text = string.Empty;
        // done is set only after the countdown, so CallFailed can still fail the level during the
        // three seconds.
        done = true;
        PlayVictory();
        bool isHighScore = false;
        // The three-second countdown runs after the last ball is added, so it is subtracted to
        // measure only play before it; an instant win skips the countdown and subtracts nothing.
        // Example: start at 10.0, reach this line at 25.0, levelTime is 12.0.
        levelTime = Time.time - timeStartLevel - (instantWin ? 0 : 3);
        // -1 marks a level with no saved best time, so its first completion always counts as a
        // high score.
        if (currentLevel.LevelBestTime == -1 || levelTime < currentLevel.LevelBestTime)
        {
            isHighScore = true;
            currentLevel.LevelBestTime = levelTime;
        }
        // The win effects play for five seconds before the endgame panel replaces the level.
        yield return new WaitForSeconds(5);
        ShowEndGame(isHighScore, levelTime);
    }
    /// <summary>
    /// Ignored once the level is won; callingFail keeps a second call from starting another failure
    /// coroutine.
    /// </summary>
    public void CallFailed()
    {
        if (done) return;
        if (!callingFail)
        {
            StartCoroutine(coroFailed());
        }
    }
    /// <summary>
    /// Stops every ball and the countdown, shows the failure text, then after two seconds opens the
    /// endgame with time -1, which ShowResult uses to hide the time label.
    /// </summary>
    IEnumerator coroFailed()
    {
        foreach (Ball ball in playingBallList)
        {
            if (ball != null)
                ball.StopMove();
        }

        callingFail = true;
        if (cCount != null) StopCoroutine(cCount);
        lbCount.text = string.Empty;
        lbDoneOrNot.text = "FAILED!";
        PlayFail();

        yield return new WaitForSeconds(2);
        callingFail = true;
        ShowEndGame(false, -1);
    }
    /// <summary>
    /// timeScale is reset because Replay can be reached from the pause dialog, where it is 0.
    /// </summary>
    void Replay()
    {
        ShowAdmob.Instance.ShowInterstitial();
        PlayButtonClick();
        Time.timeScale = 1;
        pauseDailog.SetActive(false);
        InitGame(currentLevel.levelID, playingChapter);
    }
    /// <summary>
    /// ShowResult shows the Next button only when the current level is not the chapter's last, so
    /// levelID + 1 exists there.
    /// </summary>
    void NextLevel()
    {
        ShowAdmob.Instance.ShowInterstitial();
        PlayButtonClick();
        InitGame(currentLevel.levelID + 1, playingChapter);
    }
    /// <summary>
    /// timeScale 0 freezes scaled time, so WaitForSeconds in a running countdown or failure
    /// coroutine pauses until ResumeGame sets it back.
    /// </summary>
    void PauseGame()
    {
        ShowAdmob.Instance.ShowInterstitial();
        PlayButtonClick();
        Time.timeScale = 0;
        pauseDailog.SetActive(true);
        dialogPause.GetComponent<TweenScale>().ResetToBeginning();
        dialogPause.GetComponent<TweenScale>().PlayForward();
        dialogPause.GetComponent<TweenAlpha>().ResetToBeginning();
        dialogPause.GetComponent<TweenAlpha>().PlayForward();
    }
    void ResumeGame()
    {
        PlayButtonClick();
        Time.timeScale = 1;
        pauseDailog.SetActive(false);
    }


    /// <summary>
    /// Activates the panel, then centers on child showingID 0.04 seconds later through Invoke.
    /// </summary>
    public void ShowCardPanel()
    {
        cardPanel.SetActive(true);
        Invoke("CenterByID", 0.04f);
    }
    void CenterByID()
    {
        centerCard.CenterOn(centerCard.transform.GetChild(showingID));

    }
    private void OnCenterCard(GameObject card)
    {
        CardSelectItem item = card.GetComponent<CardSelectItem>();
        lbNameCard.text = item.cardName;
        lbDescCard.text = item.cardDesc;
        // The price is shown as the card's value prefixed with a dollar sign.
        lbPriceCard.text = "$" + item.cardPrice;
    }
    public void HideCardPanel()
    {
        cardPanel.SetActive(false);
    }
    /// <summary>
    /// The purchase uses the centered card's id; on success the listener calls
    /// callsuccessinappbuycard, which reads the centered card again at that moment.
    /// </summary>
    public void BuyCard()
    {
        UnityEngine.Events.UnityEvent ev = new UnityEngine.Events.UnityEvent();
        ev.AddListener(callsuccessinappbuycard);
        PurchaseInappHandler.mInstance.Purchase(ev, centerCard.centeredObject.GetComponent<CardSelectItem>().id);
    }
    /// <summary>
    /// Card ids 0, 1 and 2 each grant five of the skip, slow or pass card; any other id grants
    /// nothing.
    /// </summary>
    public void callsuccessinappbuycard()
    {
        if (centerCard.centeredObject.GetComponent<CardSelectItem>().id == 0)
        {
            SkipBallCount += 5;
        }
        else if (centerCard.centeredObject.GetComponent<CardSelectItem>().id == 1)
        {
            SlowCount += 5;
        }
        else if (centerCard.centeredObject.GetComponent<CardSelectItem>().id == 2)
        {
            PassLevelCount += 5;
        }
    }
    /// <summary>
    /// The cap of PathIDSCount - 1 keeps at least one path needing a real ball: with 4 paths, 3
    /// skips are allowed and a fourth call does nothing. With no skip cards owned, the card shop
    /// opens at the skip card.
    /// </summary>
    public void useSkipBallCard()
    {
        if (skipCount < currentLevel.PathIDSCount - 1)
        {
            if (SkipBallCount > 0)
            {
                skipCount++;
                SkipBallCount--;
                UseCard(0);
            }
            else
            {
                showingID = 0;
                ShowCardPanel();
            }
        }
    }

    /// <summary>
    /// No per-level limit; each use sets globalSpeed to the same 0.6, so a second use in one level
    /// costs a card without slowing further.
    /// </summary>
    public void useSlowCard()
    {
        if (SlowCount > 0)
        {
            SlowCount--;
            UseCard(1);
        }
        else
        {
            showingID = 1;
            ShowCardPanel();
        }
    }

    /// <summary>
    /// With cards owned, one is spent and the level finishes at once; otherwise the shop opens at
    /// the pass card.
    /// </summary>
    public void usePassLevelCard()
    {
        if (PassLevelCount > 0)
        {
            PassLevelCount--;
            UseCard(2);
        }
        else
        {
            showingID = 2;
            ShowCardPanel();
        }
    }
    /// <summary>
    /// 0 adds a passed ball for the current path, 1 slows the balls, and 2 sets done first, so
    /// CallFailed is ignored, then fills the remaining paths instantly.
    /// </summary>
    void UseCard(int id)
    {
        switch (id)
        {
            case 0:
                AddBall(true);
                break;
            case 1:
                globalSpeed = 0.6f;
                break;
            case 2:
                done = true;
                AddBallToInstantWin();
                break;
        }
    }
    #endregion
    #region outside
    void ClickShowOutMenu()
    {
        PlayButtonClick();
        ShowOutMenu();
    }
    void ShowOutMenu()
    {
        menuObject.SetActive(true);
        selectLevelObject.SetActive(false);
        selectChapterObject.SetActive(false);
    }
    /// <summary>
    /// Called from Awake, so the game always opens on the top menu with no level loaded.
    /// </summary>
    void StartMenu()
    {
        ShowMenu();
        ShowOutMenu();
    }
    /// <summary>
    /// Also reached by Escape from the level list, which returns to the chapter list.
    /// </summary>
    public void ClickPlay()
    {
        PlayButtonClick();
       
        
       ShowChapterList();

    }

    public void ClickSetting()
    {
        ShowAdmob.Instance.ShowInterstitial();
        menuObject.SetActive(false);
        PlayButtonClick();
        ShowSettings();
        dialogOptions.GetComponent<TweenScale>().ResetToBeginning();
        dialogOptions.GetComponent<TweenScale>().PlayForward();
        dialogOptions.GetComponent<TweenAlpha>().ResetToBeginning();
        dialogOptions.GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// The video counter is shown out of 5, the same number callsuccessvideogetball needs before it
    /// unlocks a ball.
    /// </summary>
    public void ClickShop()
    {
        menuObject.SetActive(false);
        PlayButtonClick();
        ShowBallList();
        lbVideoWatched.text = VideoRandomBallWatched + "/5";
    }

    public void ClickMoreGames()
    {
        PlayButtonClick();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
    public void ClickRate()
    {
        PlayButtonClick();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvazo.loopermagic");
    }
    //show canvas
    public void ShowLevelList(int id)
    {
        if (grdLevel.transform.childCount != 0)
        {
            for (int i = 0; i < grdLevel.transform.childCount; i++)
            {
                Destroy(grdLevel.transform.GetChild(i).gameObject);
            }
        }
        childToCenter = null;
        playingChapter = id;
        Level[] levelList = null;
        int bestlevel = 0;
		UIAtlas tempatlas = null;
		switch (id)
        {
            case 0:
                levelList = casualLevelList;
                bestlevel = CasualBestLevel;
				tempatlas = casualAtlas;
                break;
            case 1:
                levelList = advancedLevelList;
                bestlevel = AdvancedBestLevel;
				tempatlas = advanceAtlas;
                break;
        }
        levelItems = new List<LevelSelectItem>();
        for (int i = 0; i < levelList.Length; i++)
        {
            LevelSelectItem item = Instantiate(levelSelectPrefab, grdLevel.transform);
            bool available = levelList[i].levelID <= bestlevel;
			item.SetItem(available, this, playingChapter, tempatlas, levelList[i].levelID);
            levelItems.Add(item);
            // The list is centered on the best level only past level 5: a best of 3 leaves the
            // list at its start, and a best of 8 centers on item 8.
            if (levelList[i].levelID == bestlevel)
            {
                if (bestlevel > 5)
                {
                    childToCenter = item.gameObject;
                }
            }
        }

        menuObject.SetActive(false);
        selectChapterObject.SetActive(false);
        selectLevelObject.SetActive(true);
        Invoke("RepositionLevelList", 0.05f);
    }

    /// <summary>
    /// Centering is enabled only when there is a target, and OnFinishCenter turns it off again once
    /// the target is reached.
    /// </summary>
    private void RepositionLevelList()
    {
        grdLevel.Reposition();
        scrviewLevel.ResetPosition();
        if (childToCenter != null)
        {
            grdLevel.GetComponent<UICenterOnChild>().enabled = true;
            grdLevel.GetComponent<UICenterOnChild>().CenterOn(childToCenter.transform);
        }

    }

    /// <summary>
    /// ballItems is indexed in step with ballList, so both must have the same length and order. The
    /// buy group hides once every ball is owned.
    /// </summary>
    void ShowBallList()
    {
        shopObject.SetActive(true);
        bool allbought = true;
        for (int i = 0; i < ballList.Length; i++)
        {
            bool hasitem = hasBall(ballList[i].id);
            if (!hasitem)
                allbought = false;
            ballItems[i].SetItem(hasitem, ballList[i].id == UsingBall, this, ballList[i]);
        }
        grdShop.Reposition();
        scrviewShop.ResetPosition();
        groupBuy.SetActive(!allbought);
    }
    /// <summary>
    /// Chapter index 0 reads the casual data and 1 the advanced data; any further chapter entry is
    /// shown with 0 best and 0 max levels.
    /// </summary>
    void ShowChapterList()
    {
        for (int i = 0; i < chapterList.Length; i++)
        {
            int bestlevel = 0;
            int maxlevel = 0;
            switch (i)
            {
                case 0:
                    bestlevel = CasualBestLevel;
                    maxlevel = casualLevelList.Length;
                    break;
                case 1:
                    bestlevel = AdvancedBestLevel;
                    maxlevel = advancedLevelList.Length;
                    break;

            }
            chapterItems[i].SetItem(chapterList[i].id, chapterList[i].chapterName, bestlevel, maxlevel, this);
        }
        menuObject.SetActive(false);
        selectChapterObject.SetActive(true);
        selectLevelObject.SetActive(false);
        grdChapter.Reposition();
        scrviewChapter.ResetPosition();
    }

    public void SelectBall(int id)
    {
        UsingBall = id;
        ShowBallList();
    }
    /// <summary>
    /// The saved list is read, extended only if the id is missing so no duplicates are stored,
    /// written back, and the ball is equipped at once.
    /// </summary>
    void UnlockBall(int id)
    {
        List<int> currentUnlockedBall = UnlockedBall;
        if (!currentUnlockedBall.Contains(id))
            currentUnlockedBall.Add(id);
        UnlockedBall = currentUnlockedBall;
        SelectBall(id);
    }
    /// <summary>
    /// The id is used as an index into ballList, so ball ids must match their positions; with too
    /// few coins nothing happens.
    /// </summary>
    public void BuyBall(int id)
    {
        if (Coin >= ballList[id].priceCoin)
        {
            Coin -= ballList[id].priceCoin;
            UnlockBall(id);
        }
        else
        {
            //not enough coin
        }
    }
    public void WatchVideoBall(int id)
    {
        // The count is saved in PlayerPrefs under the ball's id, through BallData.VideoWatched.
        ballList[id].VideoWatched++;
        // Each call counts one view, and the ball unlocks once the count reaches its priceVideo.
        if (ballList[id].VideoWatched >= ballList[id].priceVideo)
        {
            UnlockBall(id);
        }
        ShowBallList();
    }
    public int GetVideoWatchAmount(int id)
    {
        return ballList[id].VideoWatched;
    }
    /// <summary>
    /// Parses the saved list again on every call.
    /// </summary>
    public bool hasBall(int id)
    {
        return UnlockedBall.Contains(id);
    }

    /// <summary>
    /// Sound and music each have two copies of their switch; the label sits at x -25 when on and
    /// +25 when off.
    /// </summary>
    public void ShowSettings()
    {
        settingObject.SetActive(true);
        sprSound1.spriteName = Sound ? "Button keo Slide ON" : "Button keo Slide OFF";
        sprSound2.spriteName = Sound ? "Button keo Slide ON" : "Button keo Slide OFF";
        lbSound1.text = Sound ? "ON" : "OFF";
        lbSound2.text = Sound ? "ON" : "OFF";
        lbSound1.transform.localPosition = Sound ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
        lbSound2.transform.localPosition = Sound ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);

        sprMusic1.spriteName = Music ? "Button keo Slide ON" : "Button keo Slide OFF";
        sprMusic2.spriteName = Music ? "Button keo Slide ON" : "Button keo Slide OFF";
        lbMusic1.text = Music ? "ON" : "OFF";
        lbMusic2.text = Music ? "ON" : "OFF";
        lbMusic1.transform.localPosition = Music ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
        lbMusic2.transform.localPosition = Music ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
    }

    /// <summary>
    /// The click plays under the old setting; when sound turns off, the Sound setter then stops
    /// that click.
    /// </summary>
    public void ClickSound()
    {
        PlayButtonClick();
        Sound = !Sound;
        sprSound1.spriteName = Sound ? "Button keo Slide ON" : "Button keo Slide OFF";
        sprSound2.spriteName = Sound ? "Button keo Slide ON" : "Button keo Slide OFF";
        lbSound1.text = Sound ? "ON" : "OFF";
        lbSound2.text = Sound ? "ON" : "OFF";
        lbSound1.transform.localPosition = Sound ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
        lbSound2.transform.localPosition = Sound ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);

    }
    /// <summary>
    /// Turning music off stops the source at once; turning it on lets Update start the next track
    /// on the following frame.
    /// </summary>
    public void ClickMusic()
    {
        PlayButtonClick();
        Music = !Music;
        sprMusic1.spriteName = Music ? "Button keo Slide ON" : "Button keo Slide OFF";
        sprMusic2.spriteName = Music ? "Button keo Slide ON" : "Button keo Slide OFF";
        lbMusic1.text = Music ? "ON" : "OFF";
        lbMusic2.text = Music ? "ON" : "OFF";
        lbMusic1.transform.localPosition = Music ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
        lbMusic2.transform.localPosition = Music ? new Vector3(-25, 0, 0) : new Vector3(25, 0, 0);
    }
    public int VideoRandomBallWatched
    {
        get
        {
            return PlayerPrefs.GetInt("VideoRandomBallWatched", 0);
        }
        set
        {
            PlayerPrefs.SetInt("VideoRandomBallWatched", value);
            lbVideoWatched.text = value + "/5";
        }
    }
    public void UseCoinGetRandomBall()
    {
        if (Coin >= 2000)
        {
            Coin -= 2000;
            UnlockRandomBall();
        }
        else
        {
            //not enough coin
        }
    }
    public void UseVideoGetRandomBall()
    {
        UnityEngine.Events.UnityEvent ev = new UnityEngine.Events.UnityEvent();
        ev.AddListener(callsuccessvideogetball);
        ShowAdmob.Instance.ShowAd(ev);
    }
    /// <summary>
    /// Every fifth watched video unlocks a random ball and resets the counter, so a sixth view
    /// shows 1/5.
    /// </summary>
    public void callsuccessvideogetball()
    {
        VideoRandomBallWatched++;
        if (VideoRandomBallWatched >= 5)
        {
            UnlockRandomBall();
            VideoRandomBallWatched = 0;
        }
    }
    /// <summary>
    /// Only balls not yet owned are candidates; when all are owned, nothing happens.
    /// </summary>
    public void UnlockRandomBall()
    {
        List<int> unlockyet = new List<int>();
        foreach (BallData datas in ballList)
        {
            if (!hasBall(datas.id))
            {
                unlockyet.Add(datas.id);
            }
        }
        if (unlockyet.Count > 0)
        {
            int random = unlockyet[UnityEngine.Random.Range(0, unlockyet.Count)];
            StartCoroutine(showUnlockEffect(random));
        }
    }

    /// <summary>
    /// Hides the buy and back buttons for the length of the animation. Three passes each light
    /// every shop item once in a shuffled order, then the chosen ball blinks and is unlocked.
    /// </summary>
    IEnumerator showUnlockEffect(int id)
    {
        groupBuy.SetActive(false);
        backButton.SetActive(false);

        List<int> ballitemids = new List<int>();
        for (int i = 0; i < ballItems.Count; i++)
        {
            ballitemids.Add(i);
        }
        // Each pass lasts about 1.44 seconds overall: 12 items give 0.12 seconds per item.
        float waitTime = 1.44f / ballItems.Count;
        int n = ballitemids.Count;
        // Shuffles the item order by random swaps; the same shuffle and highlight run twice more
        // below.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, ballitemids.Count);
            int value = ballitemids[k];
            ballitemids[k] = ballitemids[n];
            ballitemids[n] = value;
        }
        for (int i = 0; i < ballitemids.Count; i++)
        {
            ballItems[ballitemids[i]].Ting(true);
            if (i > 0)
                ballItems[ballitemids[i - 1]].Ting(false);
            yield return new WaitForSeconds(waitTime);
        }
        // Switches off the last item of the pass, which the loop leaves lit.
        ballItems[ballitemids[ballitemids.Count - 1]].Ting(false);

        n = ballitemids.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, ballitemids.Count);
            int value = ballitemids[k];
            ballitemids[k] = ballitemids[n];
            ballitemids[n] = value;
        }
        for (int i = 0; i < ballitemids.Count; i++)
        {
            ballItems[ballitemids[i]].Ting(true);
            if (i > 0)
                ballItems[ballitemids[i - 1]].Ting(false);
            yield return new WaitForSeconds(waitTime);
        }
        ballItems[ballitemids[ballitemids.Count - 1]].Ting(false);

        n = ballitemids.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, ballitemids.Count);
            int value = ballitemids[k];
            ballitemids[k] = ballitemids[n];
            ballitemids[n] = value;
        }
        for (int i = 0; i < ballitemids.Count; i++)
        {
            ballItems[ballitemids[i]].Ting(true);
            if (i > 0)
                ballItems[ballitemids[i - 1]].Ting(false);
            yield return new WaitForSeconds(waitTime);
        }
        ballItems[ballitemids[ballitemids.Count - 1]].Ting(false);
        ballItems[ballItems.Count - 1].Ting(false);

        ballItems[id].Ting(true);
        ballItems[id].TempoUnlock();
        PlayVictory();

        // Ten steps of 0.2 seconds toggle the highlight, about two seconds of blinking.
        for (int i = 0; i < 10; i++)
        {
            ballItems[id].Ting(i % 2 == 0, false);
            yield return new WaitForSeconds(0.2f);
        }
        UnlockBall(id);
        groupBuy.SetActive(true);
        backButton.SetActive(true);
        showUnlockDialog(id);
        UnlockBall(id);
    }

    /// <summary>
    /// Ball ids 0 to 11 each map to a sprite; any other id keeps the sprite shown last. The text
    /// uses the name from ballList.
    /// </summary>
    void showUnlockDialog(int ballid)
    {
        unlockDialog.SetActive(true);
        dialogCongrat.GetComponent<TweenScale>().ResetToBeginning();
        dialogCongrat.GetComponent<TweenScale>().PlayForward();
        dialogCongrat.GetComponent<TweenAlpha>().ResetToBeginning();
        dialogCongrat.GetComponent<TweenAlpha>().PlayForward();
        switch (ballid)
        {
            case 0:
                sprBall.spriteName = "Ball 1";
                break;
            case 1:
                sprBall.spriteName = "Ball 2";
                break;
            case 2:
                sprBall.spriteName = "Carrot";
                break;
            case 3:
                sprBall.spriteName = "Ring";
                break;
            case 4:
                sprBall.spriteName = "Smile";
                break;
            case 5:
                sprBall.spriteName = "Basketball";
                break;
            case 6:
                sprBall.spriteName = "Diamond";
                break;
            case 7:
                sprBall.spriteName = "Star";
                break;
            case 8:
                sprBall.spriteName = "Billard";
                break;
            case 9:
                sprBall.spriteName = "Balloon";
                break;
            case 10:
                sprBall.spriteName = "WC";
                break;
            case 11:
                sprBall.spriteName = "Heart";
                break;

        }
        sprBall.MakePixelPerfect();
        lbDescUnlock.text = "You got " + ballList[ballid].name;
    }
    void HideUnlockDialog()
    {
        PlayButtonClick();
        unlockDialog.SetActive(false);
    }
    /// <summary>
    /// The won level pays coins by one of two rates; a fail pays nothing. The result then sets the
    /// labels and chooses which buttons to show.
    /// </summary>
    void ShowResult(bool isHighScore, float levelTime)
    {
        int coinGain = 0;
        Level[] playchapter = null;
        switch (playingChapter)
        {
            case 0:
                playchapter = casualLevelList;
                break;
            case 1:
                playchapter = advancedLevelList;
                break;
        }
        if (done)
        {
            // The full reward is given only for the newest unlocked level of the played chapter,
            // and its best level is never increased past the chapter's last index.
            if (currentLevel.levelID == PlayingBestLevel)
            {
                if (PlayingBestLevel < playchapter.Length - 1)
                {
                    PlayingBestLevel++;
                }
                // Random.Range on integers excludes its maximum, so the first draw is 90 to 108
                // and the second spreads it by -10 to +9, giving 80 to 117 coins.
                coinGain = UnityEngine.Random.Range(90, 109);
                coinGain = UnityEngine.Random.Range(coinGain - 10, coinGain + 10);
            }
            else
            {
                // Replaying an older level pays a tenth: 90 to 108 scaled and truncated gives 9 or
                // 10, then -5 to +4, so 4 to 14 coins. For a draw of 100: 10, then 5 to 14.
                coinGain = (int)(UnityEngine.Random.Range(90, 109) * 0.1f);
                coinGain = UnityEngine.Random.Range(coinGain - 5, coinGain + 5);
            }
            Coin += coinGain;
        }
        // A failure passes -1, which hides the time label.
        if (levelTime < 0)
        {
            lbCompleteTime.gameObject.SetActive(false);
        }
        else
        {
            lbCompleteTime.gameObject.SetActive(true);
        }
        lbCompleteTime.text = "Complete Time: " + levelTime.ToString("0.00") + "s";
        highScoreTween.gameObject.SetActive(isHighScore);
        highScoreTween.ResetToBeginning();
        highScoreTween.PlayForward();
        grdScore.Reposition();
        lbdesc.text = done ? "Great! + " + coinGain : "Too bad!";
        iconCoin.enabled = done;
        groupDone.SetActive(done);
        groupFail.SetActive(!done);
        buttonShare.SetActive(done);
        // Next shows only after a win on a level below the chapter's last levelID.
        buttonNext.SetActive(done && currentLevel.levelID < playchapter[playchapter.Length - 1].levelID);
        buttonReplay.SetActive(!done);
        grdButtonEnd.Reposition();

        //remind user rate
        playCount--;
        if (playCount <= 0 && !UserRated)
        {
            ratePanel.SetActive(true);
        }
    }
    /// <summary>
    /// Frees the previous texture before making a new one at screen size; the pixels are read in
    /// the coroutine.
    /// </summary>
    void TakeScreenShot()
    {
        if (screenshotTexture != null) Destroy(screenshotTexture);
        screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        StartCoroutine(applyScreenShoot());

    }

    /// <summary>
    /// Waits for the end of the frame so the frame is fully rendered before ReadPixels copies it
    /// into the texture.
    /// </summary>
    public IEnumerator applyScreenShoot()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        screenshotTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        screenshotTexture.Apply();
        screenshotTexture.wrapMode = TextureWrapMode.Clamp;
        print("done screenshot!");
    }
    /// <summary>
    /// Sharing pays 20 coins; the share button is then hidden, so the reward is paid once per
    /// endgame screen.
    /// </summary>
    public void ShareFacebook()
    {
        NativeShare.Instance.ShareScreenshotWithText("Looper! The Magical Ball is a hilarious and outrageous fun puzzle game !");
        buttonShare.SetActive(false);
        Coin += 20;
    }
    /// <summary>
    /// The menu particle effect is hidden while the dialog is open and played again by
    /// HidePanelRemoveAds.
    /// </summary>
    public void ShowPanelRemoveAds()
    {
        removeAdsObject.SetActive(true);
        menuEffect.gameObject.SetActive(false);
        menuEffect.Stop();
        removeAdsDialog.GetComponent<TweenScale>().ResetToBeginning();
        removeAdsDialog.GetComponent<TweenScale>().PlayForward();
        removeAdsDialog.GetComponent<TweenAlpha>().ResetToBeginning();
        removeAdsDialog.GetComponent<TweenAlpha>().PlayForward();
    }
    public void HidePanelRemoveAds()
    {
        menuEffect.gameObject.SetActive(true);
        menuEffect.Play();
        removeAdsObject.SetActive(false);
    }

    public void ConfirmRemove()
    {
        UnityEngine.Events.UnityEvent ev = new UnityEngine.Events.UnityEvent();
        ev.AddListener(callsuccessremoveads);
        PurchaseInappHandler.mInstance.PurchaseRemoveAds(ev);
    }

    /// <summary>
    /// Clears the saved ads flag, closes the dialog and lays out the menu without the remove-ads
    /// button.
    /// </summary>
    public void callsuccessremoveads()
    {
        hasAD = false;
        HidePanelRemoveAds();
        CheckHasAD();
    }
    /// <summary>
    /// With ads, the remove-ads button shows, the anchor is 140 high and the menu grid sits at y
    /// -430; without ads they are 0 and -540.
    /// </summary>
    void CheckHasAD()
    {
        objectButtonNoAds.SetActive(hasAD);
        gridMenu.Reposition();
        if (hasAD)
        {
            anchorwidget.height = 140;
            gridMenu.transform.localPosition = new Vector3(0, -430, 0);
        }
        else
        {
            anchorwidget.height = 0;
            gridMenu.transform.localPosition = new Vector3(0, -540, 0);
        }
    }
    void RestorePurchase()
    {
        print("restore purchase");
        PurchaseInappHandler.mInstance.restorepurchase();
    }
    /// <summary>
    /// Each coin starts at a random local offset within 100 units on every axis and tweens to half
    /// the screen size in integer units over 0.3 to 0.7 seconds. Update runs this on the K key.
    /// </summary>
    public void ShowCoin()
    {
        for (int j = 0; j < coins.Length; j++)
        {
            Vector3 a = new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f));
            coins[j].transform.localPosition = a;
            coins[j].from = a;
            coins[j].to = new Vector3(Screen.width / 2, Screen.height / 2);
            coins[j].animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            coins[j].duration = UnityEngine.Random.Range(0.3f, 0.7f);
            coins[j].GetComponent<TweenAlpha>().ResetToBeginning();
            coins[j].ResetToBeginning();
            coins[j].PlayForward();
        }
    }
    #endregion

    #region data
    /// <summary>
    /// Saved under "Coin" with a default of 0; the setter writes first, then reads the value back
    /// to refresh the label. There is no lower bound, so callers check the balance before spending.
    /// </summary>
    public int Coin
    {
        get
        {
            return PlayerPrefs.GetInt("Coin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Coin", value);
            lbCoin.text = Coin + string.Empty;
        }
    }
    /// <summary>
    /// Stored under the key "CurrentBestLevel". It holds the highest unlocked levelID, and its
    /// default of 0 keeps the first casual level always open.
    /// </summary>
    public int CasualBestLevel
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentBestLevel", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentBestLevel", value);
        }
    }
    public int AdvancedBestLevel
    {
        get
        {
            return PlayerPrefs.GetInt("AdvancedBestLevel", 0);
        }
        set
        {
            PlayerPrefs.SetInt("AdvancedBestLevel", value);
        }
    }
    // The best level of the chapter being played.
    public int PlayingBestLevel
    {
        get
        {
            return playingChapter == 0 ? CasualBestLevel : AdvancedBestLevel;
        }
        set
        {
            if (playingChapter == 0) CasualBestLevel = value;
            else AdvancedBestLevel = value;
        }
    }
    public int UsingBall
    {
        get
        {
            return PlayerPrefs.GetInt("UsingBall", 0);
        }
        set
        {
            PlayerPrefs.SetInt("UsingBall", value);
        }
    }
    /// <summary>
    /// Saved as ids joined by colons, with "0" as the default, so ball 0 is owned from the start;
    /// "0:3:7" reads back as [0, 3, 7]. The getter builds a new list each time, so changes last
    /// only after they are written through the setter, as UnlockBall does.
    /// </summary>
    public List<int> UnlockedBall
    {
        get
        {
            List<int> result = new List<int>();
            string[] strs = PlayerPrefs.GetString("UnlockedBall", "0").Split(':');
            foreach (string s in strs)
            {
                // int.Parse throws if the saved text holds anything but whole numbers.
                result.Add(int.Parse(s));
            }
            return result;
        }
        set
        {
            string[] strs = new string[value.Count];
            for (int i = 0; i < value.Count; i++)
            {
                strs[i] = value[i] + string.Empty;
            }
            PlayerPrefs.SetString("UnlockedBall", string.Join(":", strs));
        }
    }
    /// <summary>
    /// On by default; turning it off also stops any sound that is playing.
    /// </summary>
    public bool Sound
    {
        get
        {
            return PlayerPrefs.GetInt("Sound", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Sound", value ? 1 : 0);
            if (!value)
            {
                soundSource.Stop();
            }
        }
    }
    /// <summary>
    /// On by default; turning it off stops the current track, and Update restarts music once it is
    /// on again.
    /// </summary>
    public bool Music
    {
        get
        {
            return PlayerPrefs.GetInt("Music", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Music", value ? 1 : 0);
            if (!value)
            {
                musicSource.Stop();
            }
        }
    }
    /// <summary>
    /// The setter saves the count and writes it to every skip-card label; SlowCount and
    /// PassLevelCount below do the same for their labels.
    /// </summary>
    public int SkipBallCount
    {
        get
        {
            return PlayerPrefs.GetInt("SkipBallCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SkipBallCount", value);
            for (int i = 0; i < skipballLabels.Length; i++)
            {
                skipballLabels[i].text = value + string.Empty;
            }
        }
    }
    public int SlowCount
    {
        get
        {
            return PlayerPrefs.GetInt("SlowCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SlowCount", value);
            for (int i = 0; i < slowballLabels.Length; i++)
            {
                slowballLabels[i].text = value + string.Empty;
            }
        }
    }

    public int PassLevelCount
    {
        get
        {
            return PlayerPrefs.GetInt("PassLevelCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PassLevelCount", value);
            for (int i = 0; i < passlevelLabels.Length; i++)
            {
                passlevelLabels[i].text = value + string.Empty;
            }
        }
    }
    /// <summary>
    /// Defaults to 1, so ads are on until the remove-ads purchase clears the flag.
    /// </summary>
    public bool hasAD
    {
        get
        {
            return PlayerPrefs.GetInt("hasAD", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("hasAD", value ? 1 : 0);
        }
    }
    #endregion
    /// <summary>
    /// Whenever music is on and nothing plays, the next clip starts and wraps at the end: with 3
    /// clips, after clip 2 comes clip 0. Escape pauses during play; in the menu it quits from the
    /// top level, goes from the chapter list back to the top menu, and from the level list back to
    /// chapters.
    /// </summary>
    private void Update()
    {
        if (Music && !musicSource.isPlaying)
        {
            currentMusicID++;
            if (currentMusicID >= musicClips.Length) currentMusicID = 0;
            musicSource.PlayOneShot(musicClips[currentMusicID]);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (playingPanel.activeSelf)
            {
                PauseGame();
            }
            else if (menuPanel.activeSelf)
            {
                if (menuObject.activeSelf)
                {
                    Application.Quit();
                }
                else if (selectChapterObject.activeSelf)
                {
                    ClickShowOutMenu();
                }
                else if (selectLevelObject.activeSelf)
                {
                    ClickPlay();
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            ShowCoin();
        }
    }
    /// <summary>
    /// Each sound helper plays its clip only while Sound is on.
    /// </summary>
    void PlayAddBall()
    {
        if (Sound)
            soundSource.PlayOneShot(addBallClip);
    }
    void PlayFail()
    {
        if (Sound)
            soundSource.PlayOneShot(failClip);
    }
    void PlayVictory()
    {
        if (Sound)
            soundSource.PlayOneShot(victoryClip);
    }
    public void PlayButtonClick()
    {
        if (Sound)
            soundSource.PlayOneShot(buttonClickClip);
    }

    /// <summary>
    /// Saved as 1 once the player rates or picks Never; while it is 0, ShowResult may show the
    /// rating panel.
    /// </summary>
    bool UserRated
    {
        get
        {
            return PlayerPrefs.GetInt("UserRated", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("UserRated", value ? 1 : 0);
        }
    }
    /// <summary>
    /// Pays 500 coins, marks the player as rated so the panel no longer shows, and opens the store
    /// page.
    /// </summary>
    void RateNow()
    {
        PlayButtonClick();
        UserRated = true;
        Coin += 500;
        ratePanel.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvazo.loopermagic");
    }

    /// <summary>
    /// Restarts the count at 10, so the panel comes back after ten more endgame screens.
    /// </summary>
    void Later()
    {
        UserRated = false;
        PlayButtonClick();
        playCount = 10;
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Marks the player as rated without a reward, so the panel no longer shows.
    /// </summary>
    void Never()
    {
        PlayButtonClick();
        UserRated = true;
        ratePanel.SetActive(false);
    }
}
