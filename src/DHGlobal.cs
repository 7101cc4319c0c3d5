/*
 * Holds game-wide state in one singleton. On construction it loads the shared CSV pool, seeds
 * first-run preferences, starts Google Play Games sign-in and sets up HeyZap, RevMob and AdMob
 * ads. Several ad entry points return early when the "noads" preference is 1 or more. Reward-video
 * results go out through DHNotificationCenter, tagged with the state stored by
 * ShowInterstitialAdReward. Cloud saves serialize TPlayerPrefs into one Saved Games slot, and
 * loads deserialize it back, posting "OnMessage" notifications as they go. Leaderboard loads copy
 * ranks, scores, names, online flags and photos into TPlayerPrefs keys and g_UIPhoto for the rank
 * UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;

public class DHGlobal : SingltonBase<DHGlobal>
{
    public readonly int BUNDLE_VERSION = 3;

    public int iCoinCount;

    //============
    //Pause 상태
    //============
    public bool m_bPause;

    //================================
    //현재까지 생존해온 시간 체크. Stage에서 1씩증가.
    //============_=============
    public int g_iSecondTime;

    //==================
    //데미지 계수;
    //============
    public float g_fDmg = 1f;

    public static string m_LoadingSceneName;

    public bool g_bFinsiNoteAll;
    public float g_fDataLength;
    public float g_fCurrentDataPoint;
    public bool g_bPlaydie;
    public string strProductId;
    public bool m_bInGameScene;
    /// <summary>
    /// Reset to 0 every time Initilize runs, so it counts plays since construction only.
    /// </summary>
    public int g_iGamePlayCount;

    //
    //전역 csv 파일
    //
    public static DHCSVDataPool s_ScriptCSVPool;
    //=================
    //Stage Clear 표시
    //=================
    public bool m_bResultClearStatge;
    //==========================
    //튜트리얼 표시
    //==========================
    public bool m_bTutorial;
    //==========================
    //무기 강화 표시
    //==========================
    public int g_iDmgLv;
    public int g_iSpeedLv;
    //========================= Admob
    private string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    /// <summary>
    /// Null until AdmobBanneCreate runs, which happens only when noads is below 1. The show and
    /// hide helpers check for null, so they can be called either way.
    /// </summary>
    public BannerView bannerad;
    //============= HeyZap 광고 상태
    public eHeyzapState g_eHeyZapState;
    /// <summary>
    /// Start and Update are empty, so all setup runs from construction through Initilize.
    /// </summary>
    public DHGlobal()
        : base()
    {
        this.Initilize();
    }

    /// <summary>
    /// The pool is static, so it is created and loaded once per process, and later calls or
    /// instances reuse it.
    /// </summary>
    public void LoadCSVData()
    {
        if (DHGlobal.s_ScriptCSVPool == null)
        {
            DHGlobal.s_ScriptCSVPool = new DHCSVDataPool();
            DHGlobal.s_ScriptCSVPool.LoadCSV();
        }
    }

    /// <summary>
    /// A stored CurrentStage above 0 marks a returning player and skips the defaults. On first run
    /// it stores Korean or English from the device language, sets chr_bought_0, p_current_dmg_lv
    /// and p_current_lv to 1, sets CurrentStage to 1 and turns BGM on.
    /// </summary>
    private void Initilize()
    {
        this.g_iSecondTime = 0;
        this.LoadCSVData();

        if (TPlayerPrefs.GetInt("CurrentStage", 0) > 0)
        {
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                TPlayerPrefs.SetInt("language", (int)SystemLanguage.Korean);
            }
            else
            {
                TPlayerPrefs.SetInt("language", (int)SystemLanguage.English);
            }

            ObscuredPrefs.SetInt("chr_bought_0", 1);
            ObscuredPrefs.SetInt("p_current_dmg_lv", 1);
            ObscuredPrefs.SetInt("p_current_lv", 1);

            if (TPlayerPrefs.GetInt("CurrentStage", 0) <= 0)
            {
                TPlayerPrefs.SetInt("CurrentStage", 1);
            }
            TPlayerPrefs.SetBool("BGM", true);
        }
        this.g_iGamePlayCount = 0;

        // Sign-in completes later in a callback, so it may still be pending while the ad setup
        // below runs.
        this.Initilize_Auth();

        this.HeyZapInitilize();

    }
    /// <summary>
    /// The banner is created and loaded, then hidden at once, so it appears only when
    /// AdmoBannerShow is called.
    /// </summary>
    private void AdmobBanneCreate()
    {
        // Create a 320x50 banner at the bottom of the screen.


        this.bannerad = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        this.bannerad.LoadAd(request);
        this.AdmobBannerClose();
    }

    /// <summary>
    /// Does nothing until AdmobBanneCreate has created the banner.
    /// </summary>
    public void AdmoBannerShow()
    {
        if (bannerad != null)
        {
            this.bannerad.Show();
        }
    }
    public void AdmobBannerClose()
    {
        if (bannerad != null)
        {
            this.bannerad.Hide();
        }
    }

    //=======================================HeyZap
    private void OnHeyZapBroad(string adState, string adTag, string From)
    {
        // Every HeyZap listener routes here. Only a completed incentivized video posts the reward,
        // and it fetches the next incentivized ad first so another one is loading.
        if (adState.Equals("incentivized_result_complete"))
        {   //동영상 시청이 완료되면 리워드 수행
            Heyzap.HZIncentivizedAd.Fetch();
            // Listeners receive the state that was stored when the video was requested.
            DHNotificationCenter.instance.PostNotification("OnHeyZapAdsReward", g_eHeyZapState);
        }
        if (adState.Equals("incentivized_result_incomplete"))
        {   //완전히 동영상을 보지 않았으니 보상을 하지 말아라.
            Debug.Log("------------ot watch the entire video and should not be given a   reward.");
        }
        if (adState.Equals("show"))
        {   //동영상 시작.
            Debug.Log("------show----Equals");
        }
        if (adState.Equals("hide"))
        {   //동영상 끝
            Debug.Log("hide");
        }
        if (adState.Equals("click"))
        {
            Debug.Log("click");
        }

        if (adState.Equals("audio_starting"))
        {
            // Ad audio start posts NortyBGM with false and ad audio end posts it with true.
            DHNotificationCenter.instance.PostNotification("NortyBGM", false);
            Debug.Log("audio_starting");
        }
        if (adState.Equals("audio_finished"))
        {
            DHNotificationCenter.instance.PostNotification("NortyBGM", true);
            Debug.Log("audio_starting");
        }
        if(adState.Equals("fetch_failed"))
        {
            Debug.Log("--------fetch_failed-----------");
        }
    }
    /// <summary>
    /// The same handler is registered for the network listener and for each ad type, each with its
    /// own source tag. The SDK is started after that.
    /// </summary>
    private void HeyZapInitilize()
    {
        // pre-load the ads to make them available when we want to show them
        Heyzap.HZInterstitialAd.Fetch();

        // add callback listeners to performed needed actions when an event/state occurs
        Heyzap.HeyzapAds.NetworkCallbackListener networkCallbackListener = (adState, adTag) => {
            OnHeyZapBroad(adState, adTag, "networkCallbackListner0000000000");
        };
        Heyzap.HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);

        Heyzap.HZInterstitialAd.SetDisplayListener((adState, adTag) => {
            OnHeyZapBroad(adState, adTag, "HZInterstitialAd1111");
        });

        Heyzap.HZIncentivizedAd.SetDisplayListener((adState, adTag) => {
            OnHeyZapBroad(adState, adTag, "HZIncentivizedAd22222");
        });

        Heyzap.HZVideoAd.SetDisplayListener((adState, adTag) => {
            OnHeyZapBroad(adState, adTag, "HZVideoAd3333333");
        });


        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        #region Revmob
        // With noads at 1 or more, the RevMob and AdMob setup below is skipped, so revmob and
        // bannerad are never assigned here.
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;
        revmob = RevMob.Start(REVMOB_APP_IDS, "DHGLobal");
        if (revmob != null)
        {
            // The RevMob banner is created hidden, like the AdMob one, and OnShowRevmoBanner
            // reveals it.
            revmob.CreateBanner(RevMob.Position.Bottom);
            revmob.HideBanner();
        }

        this.AdmobBanneCreate();

        #endregion
    }

    /// <summary>
    /// Hides both banners whatever noads says. Each hide is null-guarded.
    /// </summary>
    public void OnHideRevmoBanner()
    {
        if (revmob != null)
        {
            revmob.HideBanner();
        }
        this.AdmobBannerClose();
    }
    /// <summary>
    /// Picks one network by stored language: Korean shows the RevMob banner, and any other value
    /// shows the AdMob banner.
    /// </summary>
    public void OnShowRevmoBanner()
    {
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;
        if (TPlayerPrefs.GetInt("language", 0) == (int)SystemLanguage.Korean)
        {
            if (revmob != null)
            {
                revmob.ShowBanner(RevMob.Position.Bottom);
            }
        }
        else
        {
            this.AdmoBannerShow();
        }

    }
    public void InterstitialAd()
    {
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;

        // Shows nothing unless an interstitial has been fetched. The fetch is requested in
        // HeyZapInitilize.
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
    }

    public void OnBanner()
    {
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;

        var options = new Heyzap.HZBannerShowOptions();
        options.Position = Heyzap.HZBannerShowOptions.POSITION_BOTTOM;
        Heyzap.HZBannerAd.ShowWithOptions(options);
    }

    /// <summary>
    /// The state must be stored before showing, because OnHeyZapBroad reads it back when the video
    /// completes.
    /// </summary>
    public void ShowInterstitialAdReward(eHeyzapState IneHeyzapState)
    {
        g_eHeyZapState = IneHeyzapState;
        Heyzap.HZIncentivizedAd.Show();
    }
    public void OnHideBanner()
    {
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;
        Heyzap.HZBannerAd.Hide();
    }

    public void HeyZapBanner_Destroy()
    {
        if (TPlayerPrefs.GetInt("noads", 0) >= 1) return;
        Heyzap.HZBannerAd.Destroy();
    }
    public void Initilize_Auth()
    {

        this.Authenticate();
    }

    /// <summary>
    /// Reads Social.Active, which after PlayGamesPlatform.Activate reflects the Play Games user.
    /// </summary>
    public bool IsAuthenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    /// <summary>
    /// Returns at once if already signed in or if a sign-in is pending. mAuthenticating is cleared
    /// in both callback branches, so a failed attempt can be retried by calling again.
    /// </summary>
    public void Authenticate()
    {
        if (IsAuthenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable S2S cloud save
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()  // Required to support Saved Games
            .Build();
        // The platform is configured and activated on every attempt that passes the guard.
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        mAuthenticating = true;
        // Authenticate with Google Play Games
        Social.localUser.Authenticate((bool success) =>
        {
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                // if we signed in successfully, load data from cloud
                Debug.Log("Authentication Successful");

                // Stored with Unity's PlayerPrefs, not TPlayerPrefs, so readers must use the same
                // store.
                UnityEngine.PlayerPrefs.SetInt("use_game_services", 1);

                Debug.Log("isSeconID:" + TPlayerPrefs.GetBool("IsSecondTime", false));
                // Only a successful sign-in with UseLogin still at 0 pulls the cloud save. The
                // flag is set right after the request goes out, before the load has finished.
                if (TPlayerPrefs.GetInt("UseLogin", 0) <= 0)
                {
                    LoadAutoSave();
                    TPlayerPrefs.SetInt("UseLogin", 1);
                }
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;

                // Myid is later matched against leaderboard entries in LoadUsersAndDisplay, and
                // MyName is shown by GMyRank.
                TPlayerPrefs.SetString("MyName", Social.localUser.userName);
                TPlayerPrefs.SetString("Myid", Social.localUser.id);

                // g_MyUIPhoto ends as the profile image when there is one, otherwise null, which
                // makes GMyRank fall back to a character head texture.
                if (Social.localUser.image != null)
                {
                    g_MyUIPhoto = new Texture2D(Social.localUser.image.width, Social.localUser.image.height, TextureFormat.RGB24, false);
                    g_MyUIPhoto = Social.localUser.image;
                }
                else
                {
                    g_MyUIPhoto = new Texture2D(128, 128, TextureFormat.RGB24, false);
                    g_MyUIPhoto = null;
                }
                Debug.Log(userInfo);
            }
            else
            {
                mAuthenticating = false;
                Debug.LogWarning("Failed to sign in with Google Play Games.");
                // no need to show error message (error messages are shown automatically
                // by plugin)
                Debug.Log("Failed To Authenticate");

                UnityEngine.PlayerPrefs.SetInt("use_game_services", 0);
            }
        });
    }

    #region 랭킹
    /// <summary>
    /// When signed out, the score is dropped without a report, and the report callback ignores the
    /// result.
    /// </summary>
    public void PostToLeaderboard(int score)
    {
        if (IsAuthenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", 
                (succes) =>
                {
                }); 
        }
    }

    #region 업적 리워드
    /// <summary>
    /// Reporting 100 percent unlocks the achievement outright. No sign-in check is made first.
    /// </summary>
    public void UnlockAchievement(string id)
    {
        Social.ReportProgress(id, 100.0f, 
            (success) =>
            {
            });
    }
    /// <summary>
    /// When signed out, it starts sign-in instead, and the UI is not opened once sign-in finishes,
    /// so another call is needed.
    /// </summary>
    public void ShowAchievementsUI()
    {
        if (IsAuthenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Authenticate();
        }
    }
    #endregion
    public void ShowLeaderboardUI()
    {
        UnityEngine.Debug.Log("IsAuthenticated>>>>>>>>>>>>>>>>" + IsAuthenticated);
        if (IsAuthenticated)
        {

            Social.ShowLeaderboardUI();
        }
        else
        {
            Authenticate();
        }
    }
    #endregion
    void Start()
    {

    }

    void Update()
    {

    }
    #region 자동 저장
    /// <summary>
    /// Opens the mAutoSaveName slot for writing, and the write itself happens in
    /// SavedGameOpenedForWrite. When copies conflict, the one with the longest played time is kept.
    /// </summary>
    public void AutoSaveData()
    {

        if (IsAuthenticated)
        {
             DHNotificationCenter.instance.PostNotification("OnMessage", "Save_SuthPass");
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(mAutoSaveName, DataSource.ReadCacheOrNetwork,
                                                                                      ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                      SavedGameOpenedForWrite);
        }
        else
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Save_Fail");
        }
    }
    public void SavedGameOpenedForWrite(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {        
            DHNotificationCenter.instance.PostNotification("OnMessage", "Write_Success");
            // The serialized TPlayerPrefs contents become the slot's data.
            var savedData = TPlayerPrefs.WriteValuesToBytesBySerialize();
            // The played time written is the slot's played time plus the time since the last save
            // here, so under UseLongestPlaytime the copy with the most play wins.
            SaveGame(game, savedData, game.TotalTimePlayed + (System.DateTime.Now - mStartTime));
            // Resetting the start time after each write stops the next save from counting the same
            // session time twice. Example: a slot at 2h opened 30 minutes after the last reset is
            // written as 2h30m, and a save 10 minutes later adds only 10 minutes.
            mStartTime = System.DateTime.Now;
        }
        else
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Fail_Write");
        }
    }

    /// <summary>
    /// Save_Commit_Success is posted as soon as the commit is requested. The real outcome arrives
    /// later in OnSavedGameWritten.
    /// </summary>
    static void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + System.DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);

        DHNotificationCenter.instance.PostNotification("OnMessage", "Save_Commit_Success");
    }
    static void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
             DHNotificationCenter.instance.PostNotification("OnMessage", "Success_Write");
            Debug.Log("Game " + game.Description + " written");
        }
        else
        {
            //handle error
            DHNotificationCenter.instance.PostNotification("OnMessage", "Fail_Write");
        }
    }

    #endregion

    #region 자동 로드
    /// <summary>
    /// Uses the same slot name and conflict strategy as AutoSaveData, then reads in two
    /// asynchronous steps: open the slot, then read its bytes.
    /// </summary>
    public void LoadAutoSave()
    {
        if (IsAuthenticated)
        {
            
            DHNotificationCenter.instance.PostNotification("OnMessage", "Load_Auth_Pass");
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(mAutoSaveName, DataSource.ReadCacheOrNetwork,
                                                                                      ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                      OnSavedGameOpenedToRead);
        }
        else
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Load_Authpass_Fail");
        }
    }
    private static void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Read_Success");
            LoadGameData(game);
        }
        else
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Fail_Load");
        }
    }

    static void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }
    static void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle processing the byte array data
            DHNotificationCenter.instance.PostNotification("OnMessage", "Success_Load_Data");
            // The bytes are deserialized into TPlayerPrefs. TPlayerPrefs.Save is not called here,
            // so writing them to disk is left to a later save such as SaveDataAll.
            TPlayerPrefs.ReadValuesFromBytesByDeserialize(data);
        }
        else
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "Fail_Load");
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    /// <summary>
    /// Shared by the save and load paths, so both always address the same cloud slot.
    /// </summary>
    private string mAutoSaveName = "zombietap";
    #endregion

    string mMsg = string.Empty;
    bool mAuthenticating;

    //====================== 랭킹
    public UnityEngine.Texture2D[] g_UIPhoto;
    public Texture2D g_MyUIPhoto;
    /// <summary>
    /// Cleared when a leaderboard load starts, and set true only by OnLeaderboardUsersLoaded.
    /// </summary>
    public bool g_LoadingRankDone;
    private IUserProfile[] m_gIUserProfile;
    /// <summary>
    /// The three OnShowLoadScore methods differ only in time scope (today, week or all time). Each
    /// loads global scores and passes them to LoadUsersAndDisplay on success.
    /// </summary>
    public void OnShowLoadScoreDTOAY()
    {
        this.g_LoadingRankDone = false;
        ILeaderboard lb = GooglePlayGames.PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.userScope = UserScope.Global;
        lb.timeScope = TimeScope.Today;
        lb.LoadScores(ok =>
        {
            if (ok) LoadUsersAndDisplay(lb);
            else Debug.Log("Error retrieving leaderboardi");
        });
    }
    public void OnShowLoadScoreWEEK()
    {
        this.g_LoadingRankDone = false;
        ILeaderboard lb = GooglePlayGames.PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.userScope = UserScope.Global;
        lb.timeScope = TimeScope.Week;
        lb.LoadScores(ok =>
        {
            if (ok) LoadUsersAndDisplay(lb);
            else Debug.Log("Error retrieving leaderboardi");
        });
    }
    public void OnShowLoadScore()
    {
        this.g_LoadingRankDone = false;
        ILeaderboard lb = GooglePlayGames.PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.userScope = UserScope.Global;
        lb.timeScope = TimeScope.AllTime;
        lb.LoadScores(ok =>
        {
            if (ok) LoadUsersAndDisplay(lb);
            else Debug.Log("Error retrieving leaderboardi");
        });
    }
    /// <summary>
    /// RankMax is the score count clamped to 1..50. For example, 0 scores gives 1, 30 gives 30 and
    /// 80 gives 50. The photo array gets one slot more than that.
    /// </summary>
    internal void LoadUsersAndDisplay(ILeaderboard lb)
    {
        this.g_UIPhoto = null;
        int maxIndex = lb.scores.Length;
        if (maxIndex > 50)
        {
            maxIndex = 50;
        }
        if (maxIndex <= 0)
        {
            maxIndex = 1;
        }

        g_UIPhoto = new Texture2D[maxIndex + 1];
        TPlayerPrefs.SetInt("RankMax", maxIndex);

        string myId = TPlayerPrefs.GetString("Myid", string.Empty);
        List<string> userIds = new List<string>();

        foreach (IScore score in lb.scores)
        {
            userIds.Add(score.userID);
        }
        // load the profiles and display them
        Social.LoadUsers(userIds.ToArray(), (users) =>
        {

            string status = "Leaderboard loading: " + lb.title + " count = " + lb.scores.Length;
            // Each row is written under index i in score order, as Rank_i, RankScore_i,
            // RankName_i, Rank_OnLine_i and ThisIndexIsMe_i, for the rank UI to read back.
            for (int i = 0; i < lb.scores.Length; ++i)
            {
                IUserProfile user = FindUser(users, lb.scores[i].userID);

                TPlayerPrefs.SetInt("Rank_" + i, lb.scores[i].rank);
                TPlayerPrefs.SetLong("RankScore_" + i, lb.scores[i].value);
                TPlayerPrefs.SetString("RankName_" + i, user != null ? user.userName : string.Empty);
                // Any state other than Offline counts as online; a score with no profile is offline.
                if (user == null || user.state == UserState.Offline)
                {
                    TPlayerPrefs.SetBool("Rank_OnLine_" + i, false);
                }
                else
                {
                    TPlayerPrefs.SetBool("Rank_OnLine_" + i, true);
                }
                // Reset on every row so a flag left from an earlier load is overwritten.
                TPlayerPrefs.SetBool("ThisIndexIsMe_" + i, false);

                // Compared with the Myid saved at sign-in. The matching row also fills MyRank and
                // MyScore, which GMyRank displays.
                if (myId == lb.scores[i].userID)
                {
                    TPlayerPrefs.SetInt("MyRank", lb.scores[i].rank);
                    TPlayerPrefs.SetLong("MyScore", lb.scores[i].value);
                    TPlayerPrefs.SetBool("ThisIndexIsMe_" + i, true);
                }

                // Rows with no profile or no image keep a null photo entry.
                if (user != null && user.image != null)
                {
                    g_UIPhoto[i] = new Texture2D(user.image.width, user.image.height);
                    g_UIPhoto[i] = user.image;
                }
            }
        });

    }
    /// <summary>
    /// Linear search by id that returns null when no profile matches.
    /// </summary>
    IUserProfile FindUser(IUserProfile[] users, string userid)
    {
        foreach (IUserProfile user in users)
        {
            if (user.id == userid)
            {
                return user;
            }
        }
        return null;
    }
    /// <summary>
    /// Does nothing when signed out. Otherwise the loaded profiles go to OnLeaderboardUsersLoaded.
    /// </summary>
    void LoadLeaderboardUsers(string[] userIDs)
    {
        Debug.Log("There was " + userIDs.Length + " user ids");

        if (IsAuthenticated)
        {

            Social.LoadUsers(userIDs, OnLeaderboardUsersLoaded);
        }
    }

    void OnLeaderboardUsersLoaded(IUserProfile[] profiles)
    {
        Debug.Log("There was " + profiles.Length + " profiles loaded");

        // Index i here is the position in profiles, not in the score list, so names and flags
        // follow the order the profiles were returned in.
        for (int i = 0; i < profiles.Length; ++i)
        {
            TPlayerPrefs.SetString("RankName_" + i, profiles[i].userName);
            if (profiles[i].state == UserState.Offline)
            {
                TPlayerPrefs.SetBool("Rank_OnLine_" + i, false);
            }
            else
            {
                TPlayerPrefs.SetBool("Rank_OnLine_" + i, true);
            }
        }

        // g_UIPhoto must already hold at least as many entries as there are profiles, as allocated
        // by LoadUsersAndDisplay.
        for (int i = 0; i < profiles.Length; ++i)
        {
            g_UIPhoto[i] = new Texture2D(profiles[i].image.width, profiles[i].image.height);
            g_UIPhoto[i] = profiles[i].image;
        }
        this.g_LoadingRankDone = true;
    }
    #region 저장
    /// <summary>
    /// Writes local prefs first, then starts the cloud save, which needs sign-in and otherwise
    /// posts Save_Fail.
    /// </summary>
    public void SaveDataAll()
    {
        TPlayerPrefs.Save();
        this.AutoSaveData();
    }


    #endregion

    #region Revmob
    Texture2D mScreenImage;

    /// <summary>
    /// Start of the playtime not yet counted in the cloud slot. It is set at construction and reset
    /// after each successful open for write.
    /// </summary>
    DateTime mStartTime = DateTime.Now;
    TimeSpan mTotalPlayingTime;
    /// <summary>
    /// Assigned only in HeyZapInitilize, and every use checks it for null.
    /// </summary>
    public RevMob revmob;
    /// <summary>
    /// Passed to RevMob.Start, keyed by platform name.
    /// </summary>
    public static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string> {
        {"Android", "YOUR_ANDROID_REVMOB_APP_ID"},
        {"IOS", "copy your iOS RevMob Media ID here"}
    };
    #endregion
}
