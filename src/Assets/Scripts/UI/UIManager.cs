/*
 * Runs the main scene's three screens (customization, the live round and the results panel) and
 * passes button presses to the game's singletons. At Start a first-time player gets the first-play
 * object, and anyone else goes straight to customization. Both play modes share StartRound, which
 * closes the preview and customize mode and puts the main game panel back in place, and then hand
 * over to GameManager and RoundOn. GameOver stores the best clear time, scores and ranks, and
 * fills the result panel. BackToCustomize clears the round and reopens customization. Paid
 * purchases grant turrets or levels, save, and refresh buy helpers and scroll objects.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/**
 * Script Role: UIManager. 메인 씬의 화면(커스터마이즈, 게임, 결과)과 버튼을 관리하는 Class.
 */
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Null until a UIManager's Awake runs. Each Awake overwrites it, so with two instances the
    /// last one awakened wins.
    /// </summary>
    private static UIManager sInstance;

    public Planet myPlanet;
    public PreviewManager previewManager;
    public GameObject previewPanel;
    public GameObject customizeObj;
    public GameObject firstPlayObj;
    public GameObject tutorialObj;
    public PlanetInfoUI planetInfoUI;
    public Button normalPlayButton;
    public Button infinityPlayButton;

    [Header("MainGame")]
    public Transform mainGameTrans;
    public Text waveText;
    public Text mainGameTimeText;
    public GameObject bloodScreenObj;
    public GameObject warningObj;
    public GameObject touchBlockObj;

    [Header("Result")]
    public GameObject resultObj;
    public Text resultTitleText;
    public Text resultScoreText;
    public Text resultWaveText;
    public Text resultScoreRankText;
    public Text resultWaveRankText;
    public GameObject firstClearVictoryObj;
    public GameObject firstClearTextObj;

    /// <summary>
    /// Captured in Awake before any tween moves the panel. SwipeUp aims 2000 units above it, and
    /// StartRound snaps the panel back to it.
    /// </summary>
    private Vector3 mainGameOriginPos;

    public static UIManager Instance
    {
        get
        {
            return sInstance;
        }

        private set { }
    }

    /// <summary>
    /// False when previewPanel is unassigned or destroyed, since Unity objects test false then.
    /// Otherwise it is the panel's own active flag, which ignores its parents.
    /// </summary>
    public bool IsPreviewOn
    {
        get
        {
            return previewPanel && previewPanel.activeSelf;
        }
    }

    private void Awake()
    {
        sInstance = this;
        mainGameOriginPos = mainGameTrans.localPosition;
    }

    private void Start()
    {
        if (PlayerInfo.Instance.isFirstPlay)
        {
            firstPlayObj.SetActive(true);
        }
        else
        {
            CustomizeOn();
        }
    }

    private void CustomizeOn()
    {
        customizeObj.SetActive(true);
        tutorialObj.SetActive(PlayerInfo.Instance.showTutorials);
        myPlanet.CustomizeModeOn();
        myPlanet.RefreshPlanet();
        planetInfoUI.SetLevel(PlayerInfo.Instance.myData.planet_Level);
        planetInfoUI.SetSubText((int)myPlanet.planetMaxHp);
        CheckPlayButtonCanPress();
    }

    public void SetWaveText(int wave)
    {
        waveText.text = "WAVE " + wave;
    }

    public void SetMainGameTextTime(string time)
    {
        mainGameTimeText.text = time;
    }

    public void BloodScreenOn()
    {
        // Turning it off before on restarts it even when it is already shown, so its components
        // get OnDisable and OnEnable again and the effect replays on each call.
        bloodScreenObj.SetActive(false);
        bloodScreenObj.SetActive(true);
    }

    public void WARNINGOn()
    {
        warningObj.SetActive(false);
        warningObj.SetActive(true);
    }

    public void TouchBlockOn()
    {
        touchBlockObj.SetActive(true);
    }

    public void TouchBlockOff()
    {
        touchBlockObj.SetActive(false);
    }

    public void SwipeUp()
    {
        // Stops any earlier tween on the panel so two moves don't fight. InBack dips first: at t =
        // 0.5 the curve gives 0.25 × (2.70158 × 0.5 − 1.70158) ≈ −0.088, about 175 units below the
        // start, before the panel rises to +2000 at 0.5 s.
        mainGameTrans.DOKill();
        mainGameTrans.DOLocalMoveY(mainGameOriginPos.y + 2000f, 0.5f).SetEase(Ease.InBack);
    }

    public void CheckPlayButtonCanPress()
    {
        bool canPress = myPlanet.GetTurretObjectCount() > 0;
        normalPlayButton.interactable = canPress;
        infinityPlayButton.interactable = canPress;
    }

    public void TutorialOff()
    {
        tutorialObj.SetActive(false);
        PlayerInfo.Instance.WatchedTutorials();
    }

    public void PreviewTurretOff()
    {
        previewManager.OffTurret();
        previewPanel.SetActive(false);
    }

    public void PlayNormal()
    {
        // StartRound runs before GameManager starts the round, so the preview and customize mode
        // are closed first. RoundOn comes after it.
        StartRound();
        GameManager.Instance.GameStart();
        RoundOn();
    }

    public void PlayInfinity()
    {
        StartRound();
        GameManager.Instance.GameStartInfinity();
        // Only infinity mode switches music here, and only when music is on in the saved data.
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.PlayBGM("bgm2");
        }
        RoundOn();
    }

    private void StartRound()
    {
        if (IsPreviewOn)
        {
            PreviewTurretOff();
        }
        customizeObj.SetActive(false);
        myPlanet.CustomizeModeOff();
        myPlanet.RefreshPlanet();
        resultObj.SetActive(false);
        TouchBlockOff();
        // Killing a running SwipeUp tween before the reset keeps it from dragging the panel away
        // again on the following frames.
        mainGameTrans.DOKill();
        mainGameTrans.localPosition = mainGameOriginPos;
    }

    private void RoundOn()
    {
        myPlanet.GameStart();
        EnemySpawnManager.Instance.SpawnStart();
        PlayerInfo.Instance.GameStartRatePopupCheck();
    }

    public void FirstPlayAfterStart()
    {
        PlayerInfo.Instance.FirstPlayOver();
        PlayNormal();
    }

    public void GameOver(bool isClear)
    {
        PlayerInfo info = PlayerInfo.Instance;
        // Keeps the fastest clear, and a stored time of 0 or less counts as none. Stored 0 and now
        // 95 gives 95, stored 120 and now 95 gives 95, and stored 90 and now 95 keeps 90.
        if (isClear && (info.myData.myClearTime <= 0f || GameManager.Instance.nowGameTime < info.myData.myClearTime))
        {
            info.myData.myClearTime = GameManager.Instance.nowGameTime;
        }
        int scoreRank = info.SaveScore();
        int waveRank = info.SaveWaveScore();

        resultObj.SetActive(true);
        resultTitleText.text = isClear ? "CLEAR" : "GAME OVER";
        resultScoreText.text = ((int)info.score).ToString();
        resultWaveText.text = ((int)GameManager.Instance.WaveNum).ToString();
        // Ranks are zero-based, with a negative value meaning no place: 0 shows RANK 1, and −1
        // shows "-".
        resultScoreRankText.text = scoreRank >= 0 ? "RANK " + (scoreRank + 1) : "-";
        resultWaveRankText.text = waveRank >= 0 ? "RANK " + (waveRank + 1) : "-";
        TouchBlockOff();

        // Score and wave are reported after every round; the clear time is reported only on a
        // clear.
        SocialPlatformManager.Instance.ScoreReport();
        SocialPlatformManager.Instance.ScoreWaveReport();
        if (isClear)
        {
            SocialPlatformManager.Instance.ScoreTimeReport();
        }
    }

    public void BackToCustomize()
    {
        // Pooled objects are disabled and GameManager.DestroyObjDestroy runs before the planet
        // reset. Then every turret still in planetList is reactivated, and destroyed entries test
        // false and are skipped.
        ObjectPoolManager.Instance.AllDisable();
        GameManager.Instance.DestroyObjDestroy();
        myPlanet.Reset();
        foreach (PlanetObject turret in myPlanet.planetList)
        {
            if (turret)
            {
                turret.gameObject.SetActive(true);
            }
        }
        // The camera goes back to the origin in x and y but keeps its z. Its rotation and
        // myPlanet.weaponTrans's local rotation are cleared.
        Camera.main.transform.position = new Vector3(0f, 0f, Camera.main.transform.position.z);
        Camera.main.transform.rotation = Quaternion.identity;
        myPlanet.weaponTrans.localRotation = Quaternion.identity;
        resultObj.SetActive(false);
        FirstClearVictoryOff();
        firstClearTextObj.SetActive(false);
        CustomizeOn();
    }

    public void FirstClearVictoryOn()
    {
        firstClearVictoryObj.SetActive(true);
    }

    public void FirstClearVictoryOff()
    {
        firstClearVictoryObj.SetActive(false);
    }

    public void FirstClearTextOn()
    {
        firstClearTextObj.SetActive(true);
    }

    public void InAppBuyTurret(ETURRET turretType)
    {
        // The product id is the lower-cased enum name, so ETURRET.DRILL gives turret_drill.
        // Nothing changes unless the callback reports the purchase as paid.
        Billing.Store.Purchase("turret_" + turretType.ToString().ToLower(), (id, paid) =>
        {
            if (paid)
            {
                PlayerInfo.Instance.BuyTurret(turretType);
                AfterPurchase();
            }
        });
    }

    public void InAppUpgradeTurret(ETURRET turretType)
    {
        Billing.Store.Purchase("upgrade_" + turretType.ToString().ToLower(), (id, paid) =>
        {
            if (paid)
            {
                LevelUp5(turretType);
                AfterPurchase();
            }
        });
    }

    public void InAppBuyPackageLevel2()
    {
        BuyPackage("package_level2", ETURRET.GUIDED_SINGLE, ETURRET.GUIDED_MULTIPLE, ETURRET.ICEROAD, ETURRET.DRILL, ETURRET.FLYTRAP,
            ETURRET.AIREXPLOSION, ETURRET.AIRDOT, ETURRET.CROWDCONTROL, ETURRET.GRAVITY);
    }

    public void InAppBuyPackageLevel3()
    {
        BuyPackage("package_level3", ETURRET.PASS, ETURRET.SMITE, ETURRET.AIRBOMB);
    }

    public void InAppBuyPackageLevel2_5()
    {
        BuyPackage("package_level2_5", ETURRET.MINE, ETURRET.FLAMETHROWER, ETURRET.ROTATELASER);
    }

    // 패키지: 없는 터렛은 얻고, 있는 터렛은 레벨 +5 (InAppBuyHelper.Refresh 가 보여주는 대로)
    private void BuyPackage(string productId, params ETURRET[] turrets)
    {
        Billing.Store.Purchase(productId, (id, paid) =>
        {
            if (!paid)
            {
                return;
            }
            // Each listed turret is levelled if owned and bought if not. For package_level3 with
            // PASS owned and SMITE not, PASS gains five levels and SMITE is added.
            foreach (ETURRET turret in turrets)
            {
                if (PlayerInfo.Instance.GetMyTurretHave(turret))
                {
                    LevelUp5(turret);
                }
                else
                {
                    PlayerInfo.Instance.BuyTurret(turret);
                }
            }
            if (productId == "package_level2_5")
            {
                PlayerInfo.Instance.redPackBought = true;
                ObscuredPrefs.SetBool("Bought", true);
            }
            AfterPurchase();
        });
    }

    /// <summary>
    /// Makes five separate LevelUp calls, so whatever one call does to the turret happens five
    /// times.
    /// </summary>
    private void LevelUp5(ETURRET turretType)
    {
        for (int i = 0; i < 5; i++)
        {
            PlayerInfo.Instance.LevelUp(turretType);
        }
    }

    private void AfterPurchase()
    {
        // Saves before refreshing. GetComponentsInChildren without includeInactive skips inactive
        // objects, so helpers and scroll objects under hidden panels are not refreshed here.
        PlayerInfo.Instance.SaveData();
        foreach (InAppBuyHelper helper in GetComponentsInChildren<InAppBuyHelper>())
        {
            helper.Refresh();
        }
        foreach (ScrollObject scroll in GetComponentsInChildren<ScrollObject>())
        {
            scroll.RefreshCanDragDrop();
        }
    }
}
