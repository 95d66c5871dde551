/*
 * Keeps one persistent PlayerInfo object that loads the player's save record from ObscuredPrefs,
 * holds it in memory as myData, and writes it back after each change to progress, settings,
 * purchases or records. Awake must run first: it picks the single instance, reads the popup and
 * tutorial flags, then loads or creates the save record and repairs missing values. Coins change
 * in two steps. AddCoin moves targetCoin at once, and the CoinAutoSync coroutine then moves
 * myData.coin toward it over half a second before saving. The turret methods map each ETURRET
 * value to its matching level and ownership fields in myData.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;
using System;

/**
 * Script Role: PlayerInfo. 게임의 진행도나 점수 및 기타 정보를 담고 있는 Class.
 */
public class PlayerInfo : MonoBehaviour {

    /// <summary>
    /// The single live instance, set by the first Awake and read through Instance. It is null until
    /// that Awake has run.
    /// </summary>
    private static PlayerInfo sInstance;
    /// <summary>
    /// ObscuredPrefs key under which SaveData stores the whole save record as a Base64 string.
    /// </summary>
    private const string MYDATA = "newMyData";

    /// <summary>
    /// The in-memory save record that every getter and mutator here reads and writes. It reaches
    /// storage only through SaveData.
    /// </summary>
    public MySaveData myData;
    /// <summary>
    /// The coin total the player should end up with. myData.coin catches up with it in
    /// CoinAutoSync, so the two differ only while that coroutine runs.
    /// </summary>
    public decimal targetCoin;
    /// <summary>
    /// Current run score. AddScore adds to it, and SaveScore ranks it into myData.highScore, but it
    /// is never written to storage itself.
    /// </summary>
    public ObscuredInt score;
    /// <summary>
    /// Running sum of every amount passed through AddCoin while GameManager reports a game in
    /// progress, negative amounts included, after any doubling.
    /// </summary>
    public decimal roundGetCoin;

    private const string RATEPOPUPCOUNT = "ratePopupCount";
    private const string RATEPOPUPWATCHED = "ratePopupWatched";
    private const string PREPARESCENEWARNINGPOPUP = "preparesceneWarningPopup";
    /// <summary>
    /// Number of counted game starts before the rate popup may show. With 6, the sixth call to
    /// GameStartRatePopupCheck enables it.
    /// </summary>
    private const int RatePopupCount = 6;
    private int myGameStartCount;
    private bool watchedRatePopup;
    public bool canWatchRatePopup;
    public bool prepareSceneShow;

    public bool showTutorials;
    private const string TUTORIALWATCH = "tutorialwatch";
    private const string FIRSTPLAY = "firstPlay";

    public bool redPackHotTimeWatched;
    public bool redPackCanBuy;
    private const string REDPACKHOTTIME = "HotTimeRedPack";
    public bool redPackBought;

    public bool isFirstPlay = true;

    public static PlayerInfo Instance
    {
        get
        {
            return sInstance;
        }
        
        private set { }
    }

    private void Awake() {
        Application.targetFrameRate = 45;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // Singleton guard. A second copy destroys its own GameObject and returns before touching
        // any prefs, so the save record is loaded only once.
        if (sInstance == null) {
            sInstance = this;
            // Keeps the object alive across scene loads, so myData and the coin coroutine survive
            // scene changes.
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
            return;
        }

        // These flags are read before LoadData on purpose. If the save record is later wiped by
        // DeleteAll, the values already in these fields stay in memory for this session.
        myGameStartCount =  ObscuredPrefs.GetInt(RATEPOPUPCOUNT,0);
        watchedRatePopup = ObscuredPrefs.GetBool(RATEPOPUPWATCHED,false);
        prepareSceneShow = ObscuredPrefs.GetBool(PREPARESCENEWARNINGPOPUP, false);
        redPackHotTimeWatched = ObscuredPrefs.GetBool(REDPACKHOTTIME, false);
        redPackBought = ObscuredPrefs.GetBool("Bought", false);
        // The popup is allowed only if it was never watched and the stored start count has already
        // reached 6. Otherwise canWatchRatePopup stays false.
        if (!watchedRatePopup)
        {
            if (myGameStartCount >=RatePopupCount)
            {
                canWatchRatePopup = true;
            }
        }
        else
        {
            canWatchRatePopup = false;
        }

        // Both tutorial and first-play flags default to true, so a fresh install shows the
        // tutorial and counts as a first play.
        showTutorials = ObscuredPrefs.GetBool(TUTORIALWATCH, true);
        isFirstPlay = ObscuredPrefs.GetBool(FIRSTPLAY, true);

        LoadData();

        // 데이터가 증발 되었을 경우
        if (myData.planet_Level == 0) {
            ObscuredPrefs.DeleteAll();
            LoadData();
        }
        
        // 소숫점 단위로 있어서 강제적으로 정리
        myData.coin = decimal.Parse(myData.coin.ToString("0"));
        targetCoin = myData.coin;
        // 아직도 증발되었을 때
        if (myData.mine_Level == 0) {
            myData.mine_Level = 1;
            myData.mine_IsHave = false;
        }

        if (myData.flame_Level == 0) {
            myData.flame_Level = 1;
            myData.flame_IsHave = false;
        }

        if (myData.rotateLaser_Level == 0) {
            myData.rotateLaser_Level = 1;
            myData.rotateLaser_IsHave = false;
        }

        // A deserialized record with no highWave array gets an empty five-slot table, which
        // SaveWaveScore needs because it reads index 4.
        if(myData.highWave == null) {
            myData.highWave = new int[5];
        }

        
        // Derives ownership of the ALLKILL turret from the other three purchases before any screen
        // asks for it.
        CheckHaveUltimateTurret();
    }

    
    /// <summary>
    /// Turns off the tutorial for this session and for later launches. ObscuredPrefs.Save is not
    /// called here, so the flag is written when SaveData next runs.
    /// </summary>
    public void WatchedTutorials()
    {
        showTutorials = false;
        ObscuredPrefs.SetBool(TUTORIALWATCH, showTutorials);
    }

    public void FirstPlayOver()
    {
        // The guard means only the first call writes the pref.
        if(!isFirstPlay)
            return;
        
        isFirstPlay = false;
        ObscuredPrefs.SetBool(FIRSTPLAY, isFirstPlay);
    }
    
    /// <summary>
    /// Stored counter cycle: 0 resets to 3, returns true and stores 2, then 2 gives 1 and 1 gives
    /// 0, both returning false. So this returns true on the 1st, 4th, 7th call, and so on.
    /// </summary>
    public bool ShowHowToKillBoss()
    {
        bool returnValue = false;
        int counter = ObscuredPrefs.GetInt("HOWTOKILLBOSSYOUTUBE", 0);
        if (counter <= 0)
        {
            counter = 3;
            returnValue = true;
        }

        counter--;
        ObscuredPrefs.SetInt("HOWTOKILLBOSSYOUTUBE", counter);

        return returnValue;
    }
    /// <summary>
    /// Counts a game start only while the rate popup is unwatched. Once the count reaches
    /// RatePopupCount, canWatchRatePopup turns true and stays true until WatchedRatePopup clears
    /// it.
    /// </summary>
    public void GameStartRatePopupCheck()
    {
        if (!watchedRatePopup)
        {
            myGameStartCount++;
            ObscuredPrefs.SetInt(RATEPOPUPCOUNT, myGameStartCount);
            if (myGameStartCount >=RatePopupCount)
            {
                canWatchRatePopup = true;
            }
        }
    }

    /// <summary>
    /// Sets and stores the flag that the prepare-scene warning popup should be shown.
    /// ShowWatchedPrePareScenePopup clears it.
    /// </summary>
    public void ShowReservePrePareScenePopup()
    {
        prepareSceneShow = true;
        ObscuredPrefs.SetBool(PREPARESCENEWARNINGPOPUP,prepareSceneShow);
    }
    public void ShowWatchedPrePareScenePopup()
    {
        prepareSceneShow = false;
        ObscuredPrefs.SetBool(PREPARESCENEWARNINGPOPUP,prepareSceneShow);
    }
    /// <summary>
    /// The stored watched flag stops further counting in GameStartRatePopupCheck and keeps Awake
    /// from enabling the popup on later launches.
    /// </summary>
    public void WatchedRatePopup()
    {
        ObscuredPrefs.SetBool(RATEPOPUPWATCHED, true);
        watchedRatePopup = true;
        canWatchRatePopup = false;
    }

    /// <summary>
    /// Once ALLKILL is owned this returns at once, so the flag is never cleared here. Otherwise it
    /// becomes owned exactly when SMITE, PASS and AIRBOMB are all owned. It only changes memory,
    /// and the flag is stored by the next SaveData.
    /// </summary>
    public void CheckHaveUltimateTurret()
    {
        if (myData.allKill_IsHave)
        {
            return;
        }

        myData.allKill_IsHave = myData.smite_IsHave && myData.pass_IsHave && myData.airbomb_IsHave;
        
    }
    
    /// <summary>
    /// Serializes the whole record with BinaryFormatter, stores it as Base64 under MYDATA, and
    /// calls ObscuredPrefs.Save so it reaches storage without waiting for quit.
    /// </summary>
    public void SaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        bf.Serialize(ms, myData);
        ObscuredPrefs.SetString(MYDATA, Convert.ToBase64String(ms.GetBuffer()));
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// With stored data, the record is rebuilt by deserializing the Base64 string. With no stored
    /// string, a default record is built and saved at once, so the next launch takes the
    /// deserialize path.
    /// </summary>
    private void LoadData()
    {
        string data = ObscuredPrefs.GetString(MYDATA);

        if (!string.IsNullOrEmpty(data)) {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));
            
            myData = (MySaveData)bf.Deserialize(ms);
        }
        else {
            // Default record: 8 turret slots, five-entry high score and high wave tables, no
            // turrets owned, every turret level at 1, planet and moon at level 1, and 700 starting
            // coins.
            myData.turrets = new ETURRET[8];
            myData.highScore = new int[5];
            myData.highWave = new int[5];

            myData.normalSingle_IsHave = false;
            myData.normalMultiple_IsHave = false;
            myData.shove_IsHave = false;
            myData.shoveAttack_IsHave = false;
            myData.drill_IsHave = false;
            myData.guideSingle_IsHave = false;
            myData.guideMultiple_IsHave = false;
            myData.smite_IsHave = false;
            myData.splash_IsHave = false;
            myData.melee_IsHave = false;
            myData.crowdControl_IsHave = false;
            myData.laser_IsHave = false;
            myData.mine_IsHave = false;

            myData.normalSingle_Level = 1;
            myData.normalMultiple_Level = 1;
            myData.shove_Level = 1;
            myData.shoveAttack_Level = 1;
            myData.drill_Level = 1;
            myData.guideSingle_Level = 1;
            myData.guideMultiple_Level = 1;
            myData.smite_Level = 1;
            myData.splash_Level = 1;
            myData.melee_Level = 1;
            myData.crowdControl_Level = 1;
            myData.laser_Level = 1;
            myData.iceSlow_Level = 1;
            myData.gravity_Level = 1;
            myData.pass_Level = 1;
            myData.y_Level = 1;
            myData.percent_Level = 1;
            myData.airExplo_Level = 1;
            myData.airDot_Level = 1;
            myData.flyTrap_Level = 1;
            myData.allKill_Level = 1;
            myData.airbomb_Level = 1;
            myData.mine_Level = 1;
            myData.flame_Level = 1;
            myData.rotateLaser_Level = 1;

            myData.planet_Level = 1;
            myData.moon_Level = 1;
            myData.coin = 700;

            myData.isSoundOn = true;
            myData.isMusicOn = true;
            myData.isRemoveAds = false;
            myData.isBuyCoin2Multi = false;
            myData.killUniqueBoss = false;
            myData.myClearTime = 0f;
            
            SaveData();   
        }
    }

    /// <summary>
    /// Saves on quit so that in-memory changes without their own SaveData call, such as tutorial or
    /// first-play flags, also reach storage.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
    }

    /// <summary>
    /// Only positive amounts are doubled when the double-coin purchase is active and the caller
    /// does not opt out, so 50 becomes 100 while a spend of -50 stays -50. targetCoin changes at
    /// once, and myData.coin follows through the restarted CoinAutoSync.
    /// </summary>
    public void AddCoin(decimal addCoin, bool ignoreCoin2Multi = false)
    {
        if (!ignoreCoin2Multi && myData.isBuyCoin2Multi)
        {
            if (addCoin > 0m)
            {
                addCoin = addCoin * 2m;
            }
        }
        
        targetCoin = targetCoin + addCoin;
        
        //All roundGetCoin add here
        if (GameManager.Instance.isGameStart)
        {
            roundGetCoin = roundGetCoin + addCoin;
        }
        
        // 기존 코루틴을 멈추고, 다시 코루틴 진행 시켜줌.
        StopCoroutine("CoinAutoSync");
        StartCoroutine("CoinAutoSync");
    }

    /// <summary>
    /// Enables coin doubling for all later AddCoin calls that don't pass ignoreCoin2Multi, and
    /// stores it immediately.
    /// </summary>
    public void BuyCoin2Multi()
    {
        
        myData.isBuyCoin2Multi = true;
        SaveData();

    }
    
    /*
    Coroutine method for sync targetCoin and mydata.coin value.
    대기시간(intervalTime) 0.5초의 코루틴을 활용. 해당 코루틴은 targetCoin의 값이 변화될 때 마다 활성화되며, 대기시간이 지나면 종료.
    해당 코루틴이 activation 중일 때 마다 targetCoin의 값이 변하는 경우엔, 코루틴을 한번 종료 후 targetCoin 값 변경 완료 후 코루틴을 재시작.
    */
    private IEnumerator CoinAutoSync()
    {
        // 코루틴이 처음 시작될 때의 코인값을 startCoin으로 임시 할당.
        decimal startCoin = myData.coin;
        // 코루틴의 진행 길이, 0에서 1까지의 float값으로 매핑되며 해당 값을 기반으로 Lerp 대입이 진행.
        float totalTime = 0f;
        // 코루틴의 진행 시간. 해당 시간이 지나면 코루틴이 종료되며, Default 0.5초.
        float intervalTime = 0.5f;

        // 무한 루프
        while (true)
        {
            // Frame-driven. totalTime counts real frame time, so at the 45 fps set in Awake the
            // sync takes about 23 frames.
            totalTime += Time.deltaTime;
            // totalTime/intervalTime 값이 0 미만인 경우엔 0으로, 1 초과인 경우엔 1로 보관.
            float ratio = Mathf.Clamp01(totalTime / intervalTime);
            // myData.coin과 startCoin, targetCoin 값과 ratio (totalTime/inetrvalTime) 을 활용하여 Lerp. ratio가 1이 되기 전까지 동기화 진행.
            myData.coin = BSMathf.Lerp(startCoin, targetCoin, (decimal)ratio);

            // ratio 값이 1이 되면 targetCoin의 값을 소숫점 아래 값은 버림한 값으로 변경한 뒤 저장, 코루틴을 종료 시킴.
            if (ratio >= 1)
            {
                // Formatting with "0" rounds rather than truncates, so 150.5 would become 151.
                // Both fields end equal, and the save happens only here, when the sync completes.
                targetCoin = myData.coin = decimal.Parse(targetCoin.ToString("0"));

                SaveData();
                yield break;
            }
            
            // Run Coroutine
            yield return null;
        }
    }

    /// <summary>
    /// Inserts score into the five-entry descending table. It finds the first slot it ties or
    /// beats, moves later entries down one, and drops the last. Example: [900,700,500,300,100] with
    /// 600 gives [900,700,600,500,300] and returns 2. A score below the fifth entry changes nothing
    /// and returns -1.
    /// </summary>
    public int SaveScore() {
        int resultRank = -1;
        if (score >= myData.highScore[4]) {
            for (int i = 0; i < 5; i++) {
                if (score >= myData.highScore[i]) {
                    for (int j = 4; j > i; --j) {
                        myData.highScore[j] = myData.highScore[j - 1];
                    }
                    myData.highScore[i] = score;
                    resultRank = i;
                    break;
                }
            }
            
        }

        // The best wave in normal mode is updated here whether or not the score made the table,
        // and both changes are saved together below.
        if (myData.bestWaveInNormalMode < GameManager.Instance.WaveNum)
        {
            myData.bestWaveInNormalMode = GameManager.Instance.WaveNum;
        }
        
        SaveData();
        return resultRank;
    }

    /// <summary>
    /// Same top-five insertion as SaveScore, but ranks GameManager's current wave number in
    /// myData.highWave. Ties again place the new value above the old one, and the record is saved
    /// even when nothing changed.
    /// </summary>
    public int SaveWaveScore() {
        int resultRank = -1;
        int waveScore = GameManager.Instance.WaveNum;

        if (waveScore >= myData.highWave[4]) {
            for (int i = 0; i < 5; ++i) {
                if (waveScore >= myData.highWave[i]) {
                    for (int j = 4; j > i; --j) {
                        myData.highWave[j] = myData.highWave[j - 1];
                    }
                    myData.highWave[i] = waveScore;
                    resultRank = i;
                    break;
                }
            }
        }

        SaveData();
        return resultRank;
    }
    
    /// <summary>
    /// Changes only the in-memory run score. Nothing is saved until SaveScore ranks it.
    /// </summary>
    public void AddScore(int addSco) {
        score += addSco;
    }

    public void LevelUpPlanet() {
        myData.planet_Level++;
        SaveData();
    }

    public void LevelUpMoon() {
        myData.moon_Level++;
        SaveData();
    }

    /// <summary>
    /// Returns the flag it has just set, so the result is always true.
    /// </summary>
    public bool BuyMoon() {
        myData.moon_IsHave = true;
        SaveData();
        return myData.moon_IsHave;
    }

    public void SoundOn() {
        myData.isSoundOn = true;
        SaveData();
    }

    public void SoundOff() {
        myData.isSoundOn = false;
        SaveData();
    }

    public void MusicOn() {
        myData.isMusicOn = true;
        SaveData();
    }

    public void MusicOff() {
        myData.isMusicOn = false;
        SaveData();
    }

    /// <summary>
    /// Each known turret type raises its own level field by one. A value with no matching case
    /// changes no level, but the record is still saved.
    /// </summary>
    public void LevelUp(ETURRET turretType) {
        switch (turretType) {
            case ETURRET.NORMAL_SINGLE:
                ++myData.normalSingle_Level;
                break;
            case ETURRET.NORMAL_MULTIPLE:
                ++myData.normalMultiple_Level;
                break;
            case ETURRET.DRILL:
                ++myData.drill_Level;
                break;
            case ETURRET.LASER:
                ++myData.laser_Level;
                break;
            case ETURRET.SHOVE:
                ++myData.shove_Level;
                break;
            case ETURRET.SPLASH:
                ++myData.splash_Level;
                break;
            case ETURRET.GUIDED_SINGLE:
                ++myData.guideSingle_Level;
                break;
            case ETURRET.GUIDED_MULTIPLE:
                ++myData.guideMultiple_Level;
                break;
            case ETURRET.SMITE:
                ++myData.smite_Level;
                break;
            case ETURRET.SHOVEATTACK:
                ++myData.shoveAttack_Level;
                break;
            case ETURRET.MELEE:
                ++myData.melee_Level;
                break;
            case ETURRET.CROWDCONTROL:
                ++myData.crowdControl_Level;
                break;
            case ETURRET.ICEROAD:
                ++myData.iceSlow_Level;
                break;
            case ETURRET.GRAVITY:
                ++myData.gravity_Level;
                break;
            case ETURRET.PASS:
                ++myData.pass_Level;
                break;
            case ETURRET.Y:
                ++myData.y_Level;
                break;
            case ETURRET.PERCENT:
                ++myData.percent_Level;
                break;
            case ETURRET.AIREXPLOSION:
                ++myData.airExplo_Level;
                break;
            case ETURRET.AIRDOT:
                ++myData.airDot_Level;
                break;
            case ETURRET.FLYTRAP:
                ++myData.flyTrap_Level;
                break;
            case ETURRET.ALLKILL:
                ++myData.allKill_Level;
                break;
            case ETURRET.AIRBOMB:
                ++myData.airbomb_Level;
                break;
            case ETURRET.MINE:
                ++myData.mine_Level;
                break;
            case ETURRET.FLAMETHROWER:
                ++myData.flame_Level;
                break;
            case ETURRET.ROTATELASER:
                ++myData.rotateLaser_Level;
                break;
        }

        SaveData();
    }

    /// <summary>
    /// Read-only lookup of a turret's level. It returns 0 for a type with no case, while every
    /// known level starts at 1.
    /// </summary>
    public int GetMyTurretLevel(ETURRET turretType) {
        switch (turretType) {
            case ETURRET.NORMAL_SINGLE:
                return myData.normalSingle_Level;
            case ETURRET.NORMAL_MULTIPLE:
                return myData.normalMultiple_Level;
            case ETURRET.DRILL:
                return myData.drill_Level;
            case ETURRET.LASER:
                return myData.laser_Level;
            case ETURRET.SHOVE:
                return myData.shove_Level;
            case ETURRET.SPLASH:
                return myData.splash_Level;
            case ETURRET.GUIDED_SINGLE:
                return myData.guideSingle_Level;
            case ETURRET.GUIDED_MULTIPLE:
                return myData.guideMultiple_Level;
            case ETURRET.SMITE:
                return myData.smite_Level;
            case ETURRET.SHOVEATTACK:
                return myData.shoveAttack_Level;
            case ETURRET.MELEE:
                return myData.melee_Level;
            case ETURRET.CROWDCONTROL:
                return myData.crowdControl_Level;
            case ETURRET.ICEROAD:
                return myData.iceSlow_Level;
            case ETURRET.GRAVITY:
                return myData.gravity_Level;
            case ETURRET.PASS:
                return myData.pass_Level;
            case ETURRET.Y:
                return myData.y_Level;
            case ETURRET.PERCENT:
                return myData.percent_Level;
            case ETURRET.AIREXPLOSION:
                return myData.airExplo_Level;
            case ETURRET.AIRDOT:
                return myData.airDot_Level;
            case ETURRET.FLYTRAP:
                return myData.flyTrap_Level;
            case ETURRET.ALLKILL:
                return myData.allKill_Level;
            case ETURRET.AIRBOMB:
                return myData.airbomb_Level;
            case ETURRET.MINE:
                return myData.mine_Level;
            case ETURRET.FLAMETHROWER:
                return myData.flame_Level;
            case ETURRET.ROTATELASER:
                return myData.rotateLaser_Level;
            default :
                return 0;
        }
    }

    /// <summary>
    /// Fixed display names per turret type, not stored in the save. A type with no case gives an
    /// empty string.
    /// </summary>
    public string GetMyTurretName(ETURRET turretType) {
        switch (turretType) {
            case ETURRET.NORMAL_SINGLE:
                return "Super Man";
            case ETURRET.NORMAL_MULTIPLE:
                return "Fat Man";
            case ETURRET.DRILL:
                return "Drill Man";
            case ETURRET.LASER:
                return "Laser Head";
            case ETURRET.SHOVE:
                return "Push Woman";
            case ETURRET.SPLASH:
                return "Bomber Man";
            case ETURRET.GUIDED_SINGLE:
                return "Rocket Launcher";
            case ETURRET.GUIDED_MULTIPLE:
                return "Multi Shooter";
            case ETURRET.SMITE:
                return "Energy PANG!";
            case ETURRET.SHOVEATTACK:
                return "Shove Attack";
            case ETURRET.MELEE:
                return "Melee";
            case ETURRET.CROWDCONTROL:
                return "Stopper";
            case ETURRET.ICEROAD:
                return "Freezer";
            case ETURRET.GRAVITY:
                return "Black Hole";
            case ETURRET.PASS:
                return "WIFI Woman";
            case ETURRET.Y:
                return "V Man";
            case ETURRET.PERCENT:
                return "Green Quick";
            case ETURRET.AIREXPLOSION:
                return "BigBomb";
            case ETURRET.AIRDOT:
                return "DotDamager";
            case ETURRET.FLYTRAP:
                return "FlyTrap";
            case ETURRET.ALLKILL:
                return "BIG BANG";
            case ETURRET.AIRBOMB:
                return "WindForce";
            case ETURRET.MINE:
                return "Vulture";
            case ETURRET.FLAMETHROWER:
                return "Hellfire";
            case ETURRET.ROTATELASER:
                return "Light Saber";
            default:
                return string.Empty;
        }
    }
    
    /// <summary>
    /// ALLKILL is re-derived first, so its result reflects the current SMITE, PASS and AIRBOMB
    /// ownership even before it has been saved.
    /// </summary>
    public bool GetMyTurretHave(ETURRET turretType)
    {
        CheckHaveUltimateTurret();
        switch (turretType) {
            case ETURRET.NORMAL_SINGLE:
                return myData.normalSingle_IsHave;
            case ETURRET.NORMAL_MULTIPLE:
                return myData.normalMultiple_IsHave;
            case ETURRET.DRILL:
                return myData.drill_IsHave;
            case ETURRET.LASER:
                return myData.laser_IsHave;
            case ETURRET.SHOVE:
                return myData.shove_IsHave;
            case ETURRET.SPLASH:
                return myData.splash_IsHave;
            case ETURRET.GUIDED_SINGLE:
                return myData.guideSingle_IsHave;
            case ETURRET.GUIDED_MULTIPLE:
                return myData.guideMultiple_IsHave;
            case ETURRET.SMITE:
                return myData.smite_IsHave;
            case ETURRET.SHOVEATTACK:
                return myData.shoveAttack_IsHave;
            case ETURRET.MELEE:
                return myData.melee_IsHave;
            case ETURRET.CROWDCONTROL:
                return myData.crowdControl_IsHave;
            case ETURRET.ICEROAD:
                return myData.iceSlow_IsHave;
            case ETURRET.GRAVITY:
                return myData.gravity_IsHave;
            case ETURRET.PASS:
                return myData.pass_IsHave;
            case ETURRET.Y:
                return myData.y_IsHave;
            case ETURRET.PERCENT:
                return myData.percent_IsHave;
            case ETURRET.AIREXPLOSION:
                return myData.airExplo_IsHave;
            case ETURRET.AIRDOT:
                return myData.airDot_IsHave;
            case ETURRET.FLYTRAP:
                return myData.flyTrap_IsHave;
            case ETURRET.ALLKILL:
                return myData.allKill_IsHave;
            case ETURRET.AIRBOMB:
                return myData.airbomb_IsHave;
            case ETURRET.MINE:
                return myData.mine_IsHave;
            case ETURRET.FLAMETHROWER:
                return myData.flame_IsHave;
            case ETURRET.ROTATELASER:
                return myData.rotateLaser_IsHave;
            default :
                return false;
        }
    }

    /// <summary>
    /// Marks a turret owned and saves. It returns false without saving for a type with no case, and
    /// true otherwise.
    /// </summary>
    public bool BuyTurret(ETURRET turretType) {
        switch (turretType) {
            case ETURRET.NORMAL_SINGLE:
                myData.normalSingle_IsHave = true;
                break;
            case ETURRET.NORMAL_MULTIPLE:
                myData.normalMultiple_IsHave = true;
                break;
            case ETURRET.DRILL:
                myData.drill_IsHave = true;
                break;
            case ETURRET.LASER:
                myData.laser_IsHave = true;
                break;
            case ETURRET.SHOVE:
                myData.shove_IsHave = true;
                break;
            case ETURRET.SPLASH:
                myData.splash_IsHave = true;
                break;
            case ETURRET.GUIDED_SINGLE:
                myData.guideSingle_IsHave = true;
                break;
            case ETURRET.GUIDED_MULTIPLE:
                myData.guideMultiple_IsHave = true;
                break;
            case ETURRET.SMITE:
                myData.smite_IsHave = true;
                break;
            case ETURRET.SHOVEATTACK:
                myData.shoveAttack_IsHave = true;
                break;
            case ETURRET.MELEE:
                myData.melee_IsHave = true;
                break;
            case ETURRET.CROWDCONTROL:
                myData.crowdControl_IsHave = true;
                break;
            case ETURRET.ICEROAD:
                myData.iceSlow_IsHave = true;
                break;
            case ETURRET.GRAVITY:
                myData.gravity_IsHave = true;
                break;
            case ETURRET.PASS:
                myData.pass_IsHave = true;
                break;
            case ETURRET.Y:
                myData.y_IsHave = true;
                break;
            case ETURRET.PERCENT:
                myData.percent_IsHave = true;
                break;
            case ETURRET.AIREXPLOSION:
                myData.airExplo_IsHave = true;
                break;
            case ETURRET.AIRDOT:
                myData.airDot_IsHave = true;
                break;
            case ETURRET.FLYTRAP:
                myData.flyTrap_IsHave = true;
                break;
            case ETURRET.ALLKILL:
                myData.allKill_IsHave = true;
                break;
            case ETURRET.AIRBOMB:
                myData.airbomb_IsHave = true;
                break;
            case ETURRET.MINE:
                myData.mine_IsHave = true;
                break;
            case ETURRET.FLAMETHROWER:
                myData.flame_IsHave = true;
                break;
            case ETURRET.ROTATELASER:
                myData.rotateLaser_IsHave = true;
                break;
            default : return false;
        }

        SaveData();
        // This runs after SaveData, so an ALLKILL ownership earned by this purchase is set in
        // memory now and written by the next SaveData.
        CheckHaveUltimateTurret();
        return true;
    }
}


/**
 * decimal 값을 다루기 위한 수학 함수 모음 Class.
 */
public static class BSMathf {
    /// <summary>
    /// t goes through float to be clamped to 0..1, so it carries float precision. Then a + (b - a)
    /// * t gives, for a = 100, b = 200, t = 0.25, the value 125, and any t above 1 yields b.
    /// </summary>
    public static decimal Lerp(decimal a, decimal b, decimal t) {
        t = (decimal) Mathf.Clamp01((float) t);
            
        return (b - a) * t + a;
    }
}
