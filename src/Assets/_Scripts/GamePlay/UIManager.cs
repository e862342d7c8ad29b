/*
 * Runs the menus and in-level UI by turning panels on and off and sending each button press to
 * sound, ad, purchase, rating or sharing calls. Play is paused by disabling the rotaterController
 * and Animator on the level's first grandchild and the player's BoxCollider, and resumed by
 * enabling them again. Two one-shot flags let game over and win run once each; game over is
 * rearmed by ResumeBtn or a finished rewarded video, and both are rearmed when Start runs after a
 * scene reload. The shop sliders show one item at a time from the third child of each shop,
 * wrapping the index at both ends.
 */
using System;
using RavenInteractive.EasyMonetizer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
public class UIManager : MonoBehaviour
{

    //Local Variables=========================================


    [Header("All Panels:")]
    public GameObject mainMenuPanel;
    public GameObject levelObj;
    public GameObject playerObj;
    public GameObject GameOverPanel;
    public GameObject WinPanel;
    public GameObject ExitPanel;
    public GameObject PausePanel;

    [Header("Score Texts:")]
    public static int score = 0;
    public Text ScoreLabel;
    public Text storeCoins;
    public Text winSroceTexts;
    public Text MainMenuScore;


    [Header("Shop:")]
    public GameObject ShopPanel;
    public GameObject Levels;
    public GameObject turrentShop;
    public GameObject roadShop;
    public GameObject UICanvas;
    public GameObject StoreCanvas;

    [Header("Viberation")]
    public Sprite VibrationOnSprite;
    public Sprite VibrationOffSprite;
    public Image VibrationBtnImg;


    [Header("Watch Video")]
    public GameObject watchVideo;


    /// <summary>
    /// One-shot guards, true after Start; each is cleared on first use so repeated game-over or win
    /// calls do nothing until rearmed.
    /// </summary>
    bool oneTimeOverFlag;
    bool OneTimeWin;

    /// <summary>
    /// Indices of the shop item now shown; they start at 0, so item 0 is taken to be the visible
    /// one when the shop first opens.
    /// </summary>
    private int turrentId;
    private int roadId;
    private int totalTurrent;
    private int totalRoad;

    /// <summary>
    /// Static, so it keeps counting game overs across RestartGame scene reloads, which is what
    /// spaces out the interstitials.
    /// </summary>
    public static int gameOverCounter = 0;

    [SerializeField]
    private string ShareMessage;

    //unity methods==============================================
    void Start()
    {
        //Play Music
        GDK_SFXController.Instance.PlayMusicLoop(SoundType.MenusMusic);

        OneTimeWin = true;

        oneTimeOverFlag = true;
        score = 0;
        // The slider bounds are the child counts of each shop's third child, read once here.
        totalTurrent = turrentShop.transform.GetChild(2).childCount;
        totalRoad = roadShop.transform.GetChild(2).childCount;

        updateGameScore();


        // watchVideo Availability
        if (!EasyMonetizer.Instance.IsRewardedVideoAvailable(0))
        {
            watchVideo.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling back
        // into a disabled or destroyed manager.
        EasyMonetizer.OnRewardedVideoCompleted += RewardedVideoCompleted;
    }

    private void OnDisable()
    {
        EasyMonetizer.OnRewardedVideoCompleted -= RewardedVideoCompleted;
    }

    void Update()
    {
        // On Android the Escape key code is the device back button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            showExitPanel();
        }
    }

    public void StartGame()
    {

        //Stop Music
        GDK_SFXController.Instance.PauseMusicLoop();
        //Play gameplay music
        GDK_SFXController.Instance.PlayMusicLoop(SoundType.GamePlayMusic);

        AdsManager.HideBanner();
        AdsManager.HideRavenNativeAd();


        // Turns the controller, animator and collider back on, which pauseGame or the shop may
        // have turned off.
        resumeGame();
        mainMenuPanel.SetActive(false);

    }

    public void ShowGameOver()
    {

        if (oneTimeOverFlag)
        {
            oneTimeOverFlag = false;

            GDK_SFXController.Instance.PlaySingleSFX(SoundType.LevelFailed);

            pauseGame();

            // The check runs before the increment. Calls one to five leave the counter at 5, so
            // the sixth game over shows an ad, resets to 0 and increments to 1; after that an ad
            // follows every fifth game over.
            if (gameOverCounter >= 5)
            {
                AdsManager.ShowAdvertisement((int)AdType.ADS_INTERSTITIAL, "GamePlay");
                gameOverCounter = 0;
            }
            gameOverCounter++;

            GameOverPanel.SetActive(true);
        }
    }

    public void ShowWinPanel()
    {
        // Nothing in this class rearms OneTimeWin apart from Start, so a second win needs a scene
        // reload.
        if (OneTimeWin)
        {

            OneTimeWin = false;

            GDK_SFXController.Instance.PlaySingleSFX(SoundType.LevelComplete);

            pauseGame();
            AdsManager.ShowAdvertisement((int)AdType.ADS_INTERSTITIAL, "GamePlay");
            WinPanel.SetActive(true);
        }
    }

    private void showExitPanel()
    {

        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        pauseGame();
        ExitPanel.SetActive(true);
    }

    //Button call functions===========================================


    public void GameClose()
    {

        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        Application.Quit();
    }
    /// <summary>
    /// Pairs with ClosePanel, which always resumes, whether or not the panel was opened here.
    /// </summary>
    public void OpenPanel(GameObject panel)
    {

        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        pauseGame();
        panel.SetActive(true);
    }
    public void ClosePanel(GameObject panel)
    {

        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        resumeGame();
        panel.SetActive(false);
    }

    public void RestartGame()
    {
        // Reloading through the loading scene runs Start again, which resets score and both flags;
        // gameOverCounter is static and is not reset.
        SceneManager.LoadScene("LoadingScreen");
    }

    //Score Calculator==========================================

    public void updateGameScore()
    {

        // Both total-score labels read the stored total, while the in-level and win labels show
        // the static level score.
        MainMenuScore.text = prefsManager.GetTotalSocre().ToString();
        ScoreLabel.text = score.ToString();
        winSroceTexts.text = score.ToString();

        storeCoins.text = prefsManager.GetTotalSocre().ToString();
        
    }

    // Game pause and resume===========================================

    //Resume game
    public void ResumeBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        // Rearms the game-over guard so the next failure shows the panel again.
        oneTimeOverFlag = true;
        resumeGame();

        GameOverPanel.SetActive(false);
    }

    //pause =========================================================
    private void pauseGame()
    {
        //script and animation
        levelObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<rotaterController>().enabled = false;
        // pauseGame and resumeGame reach the same object by the same child path, and it must carry
        // both components or GetComponent returns null here.
        levelObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().enabled = false;

        // Turning off the player's collider stops it from registering collisions while play is
        // stopped.
        playerObj.GetComponent<BoxCollider>().enabled = false;
    }

    public void pauseGameBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        pauseGame();
        PausePanel.SetActive(true);
        // An interstitial is requested on every pause, with no counter.
        AdsManager.ShowAdvertisement((int)AdType.ADS_INTERSTITIAL, "GamePlay");
    }

    //resume ==========================================================
    private void resumeGame()
    {
        //script and animation
        levelObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<rotaterController>().enabled = true;
        levelObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
        //player
        playerObj.GetComponent<BoxCollider>().enabled = true;
    }

    // Shop Work========================================================
    public void OpenShop()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        AdsManager.HideBanner();
        AdsManager.HideRavenNativeAd();

        pauseGame();

        // Hides the player and level while the store canvas is up; CloseShop reverses each step
        // and brings the banner and native ad back.
        playerObj.SetActive(false);
        Levels.SetActive(false);


        StoreCanvas.SetActive(true);
        UICanvas.SetActive(false);



        // The shop always opens on the turret tab.
        openTrunnetShop();
    }

    public void CloseShop()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        resumeGame();

        playerObj.SetActive(true);
        Levels.SetActive(true);

        UICanvas.SetActive(true);
        StoreCanvas.SetActive(false);

        AdsManager.ShowBanner((int)BannerType.BOTTOM_CENTER);
        AdsManager.ShowRavenNativeAd();
    }

    public void openTrunnetShop()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        // Needs a purcahseController on the same GameObject; its status is refreshed before the
        // tab is shown.
        GetComponent<purcahseController>().updateCanonStatus();
        turrentShop.SetActive(true);
        roadShop.SetActive(false);

    }

    public void openRoadShop()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        GetComponent<purcahseController>().updateRoadStatus();
        roadShop.SetActive(true);
        turrentShop.SetActive(false);
    }

    // Turrent Slider

    public void nextTurrentBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        turrentShop.transform.GetChild(2).transform.GetChild(turrentId).gameObject.SetActive(false);
        // With totalTurrent 3, index 2 wraps to 0; any other index steps up by one.
        if (turrentId < totalTurrent - 1)
        {
            turrentId++;
        }
        else
        {
            turrentId = 0;
        }
        turrentShop.transform.GetChild(2).transform.GetChild(turrentId).gameObject.SetActive(true);

    }
    public void preTurrentBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        turrentShop.transform.GetChild(2).transform.GetChild(turrentId).gameObject.SetActive(false);
        // Index 0, or any index past the last, goes to the last item; with totalTurrent 3, index 0
        // becomes 2.
        if (turrentId > 0 && turrentId <= totalTurrent - 1)
        {
            turrentId--;
        }
        else
        {
            turrentId = totalTurrent - 1;
        }
        turrentShop.transform.GetChild(2).transform.GetChild(turrentId).gameObject.SetActive(true);
    }

    // Road Slider
    public void nextRoadBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        roadShop.transform.GetChild(2).transform.GetChild(roadId).gameObject.SetActive(false);
        // Same wrap as the turret slider, using the road count.
        if (roadId < totalRoad - 1)
        {
            roadId++;
        }
        else
        {
            roadId = 0;
        }
        roadShop.transform.GetChild(2).transform.GetChild(roadId).gameObject.SetActive(true);

    }
    public void preRoadBtn()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        roadShop.transform.GetChild(2).transform.GetChild(roadId).gameObject.SetActive(false);
        // Same backward wrap as the turret slider: 0 goes to totalRoad - 1.
        if (roadId > 0 && roadId <= totalRoad - 1)
        {
            roadId--;
        }
        else
        {
            roadId = totalRoad - 1;
        }
        roadShop.transform.GetChild(2).transform.GetChild(roadId).gameObject.SetActive(true);
    }


    public void VibrationOnOff()
    {
        GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);

        // The flag is static on GameController; the button sprite is set to match the new value.
        if (GameController.ViberationFlag)
        {
            GameController.ViberationFlag = false;
            VibrationBtnImg.sprite = VibrationOffSprite;
        }
        else
        {
            GameController.ViberationFlag = true;
            VibrationBtnImg.sprite = VibrationOnSprite;
        }
    }

    // Rewarded video===========================================
    public void WatchVideo()
    {
        // Uses placement 0, the same one whose availability Start checks.
        EasyMonetizer.Instance.ShowRewardedVideoAd(0);
    }
    private void RewardedVideoCompleted()
    {
        // The reward is a continue: game over is hidden, its guard rearmed and play resumed,
        // without touching gameOverCounter.
        GameOverPanel.SetActive(false);

        oneTimeOverFlag = true;
        resumeGame();
    }
    
     private void ButtonPressed()
    {
        // Unlike the other handlers, the sound here plays only when GameManager reports the
        // controller available.
        if(GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
        }
    }
    
    
     public void OpenMoreGames()
    {
        ButtonPressed();
        Application.OpenURL(GDKSettings.GetMoreFunURL());
    }
    public void RestorePurchases()
    {
        ButtonPressed();
        GDK_InAppController.Instance.RestorePurchases();
    }
    public void RemoveAds()
    {
        ButtonPressed();
        GDK_InAppController.Instance.BuyInAppProduct(GDK_InAppController.PURCHASE_PRODUCT_ID.ID_PREMIUM);
    }
    

    //UI Manager Menu Buttons

    public void RateGame()
    {
        // Amazon devices open the rate-us URL; other devices get the native review prompt.
        if (!GDKSettings.IsAmazonDevice())
        {
            NPBinding.Utility.RateMyApp.AskForReviewNow();
        }
        else
        {
            Application.OpenURL(GDKSettings.GetRateUsURL());
        }
    }
    public void LikeUs()
    {
        Application.OpenURL(GDKSettings.GetFacebookURL());
    }

    public void ShareGame()
    {

        // The store name goes into the share text, and the shared link reuses the rate-us URL.
        string _text = string.Empty;
        if (GDKSettings.IsAmazonDevice())
        {
            _text = "Amazon AppStore";
        }
        else
        {
            _text = "Google Play Store";
        }
        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = Application.productName + " - " + _text + "\n" + ShareMessage;
        _shareSheet.URL = GDKSettings.GetRateUsURL();
        // Anchors the share popover at the last touch point before the sheet opens.
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
    }
    private void FinishedSharing(eShareResult _result)
    {
        //Check if sharing is successfull
        if (!_result.Equals(eShareResult.CANCELLED))
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("Share Successfull", "Thank you for sharing our game.", "Ok", null);
        }
    }

    public void PrivacyDialogue()
    {
        // Opens the consent dialog from the ads plugin.
        EasyMonetizer.Instance.ShowConsentDialogue();
    }
}
