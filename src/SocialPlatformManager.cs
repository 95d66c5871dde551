/*
 * Keeps one object across scene loads that signs in to Google Play Games and reports scores and
 * achievement progress. Start activates the platform and signs in, and each report is sent only
 * while the local user is authenticated. Score helpers scale values by a power of ten before
 * sending them as whole numbers to one of three leaderboards. The show methods open the platform
 * UI or, if the user is not signed in, start a sign-in instead.
 */
using UnityEngine;
using System.Text;


public class SocialPlatformManager : MonoBehaviour
{
    public const string HIGH_SCORE_LEADER_BOARD = "YOUR_HIGH_SCORE_LEADERBOARD_ID";
    public const string BEST_TIME_LEADER_BOARD = "YOUR_BEST_TIME_LEADERBOARD_ID";
    public const string BEST_WAVE_LEADER_BOARD = "YOUR_BEST_WAVE_LEADERBOARD_ID";

    /// <summary>
    /// Set by the first instance to wake; later copies destroy their own object.
    /// </summary>
    private static SocialPlatformManager sInstance = null;

    public static SocialPlatformManager Instance
    {
        get {
            return sInstance;
        }
        private set
        {

        }
    }

    StringBuilder sb = new StringBuilder();

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .Build();
        // Activate makes Play Games the Social platform, so the Social calls below go through it.
        GooglePlayGames.PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS Login yesyes");
                }
                else
                {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }
    }
    void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }

    public void ScoreReport()
    {
        int score = PlayerInfo.Instance.score;
        LeaderBoardReport(score);
    }

    public void ScoreWaveReport()
    {
        LeaderBoardWaveReport(GameManager.Instance.WaveNum);
    }

    public void ScoreTimeReport()
    {
        // Clear time is sent with three decimals, so 83.4567 seconds becomes 83456.
        LeaderBoardReportTime(PlayerInfo.Instance.myData.myClearTime, 3);
    }

    public void LeaderBoardReportTime(float score, int decimalPlaces = 0)
    {
        // scale is 10 to the power decimalPlaces, so 3 gives 1000 and the default 0 sends the
        // value unchanged.
        int scale = 1;

        for (int i = 0; i < decimalPlaces; i++)
        {
            scale *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        // The cast truncates toward zero after scaling.
        ReportLeaderBoardScore(BEST_TIME_LEADER_BOARD, (long)(score * scale));
    }

    public void LeaderBoardReport(float score, int decimalPlaces = 0)
    {
        int scale = 1;

        for (int i = 0; i < decimalPlaces; i++)
        {
            scale *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, (long)(score * scale));
    }
    /// <summary>
    /// Chosen for int scores such as ScoreReport's; the product is computed as int and then widened
    /// to long.
    /// </summary>
    public void LeaderBoardReport(int score, int decimalPlaces = 0)
    {
        int scale = 1;

        for (int i = 0; i < decimalPlaces; i++)
        {
            scale *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, score * scale);
    }

    public void LeaderBoardWaveReport(int score, int decimalPlaces = 0)
    {
        int scale = 1;

        for (int i = 0; i < decimalPlaces; i++)
        {
            scale *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(BEST_WAVE_LEADER_BOARD, score * scale);
    }

    /// <summary>
    /// Reports made while not authenticated are dropped without retry; the callback only logs the
    /// result.
    /// </summary>
    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Success****");
                }
                else
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                }
            });
        }
    }
    //구글 플레이 게임즈 업적달성보고(업적추가하고하면 추가하는 방식으로 진행해야함)
    public void ReportAchievementProgress(string achievementId, double progress)
    {
        // progress is passed to Play Games as given.
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (bool success) =>
                {
                });
        }
    }



    void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);
        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }
    void HandleProgressReported(bool success)
    {

    }


    /// <summary>
    /// 업적출력
    /// </summary>
    public void ShowAchieVEments()
    {


        //인증이 완료 되어 있으면 업적 UI를 호출하고
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }

        // 인증이 안되어 있으면, 인증을 시켜주기 위해서. 다시 인증을 시킨다.
        else
        {
            // Signs in instead of showing the UI; the user has to ask again after sign-in to see
            // it.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    /// <summary>
    /// 리더보드출력
    /// </summary>
    public void ShowLeaderBoard()
    {

        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // Same as for achievements: a sign-in is started, and the leaderboard UI needs another
            // call afterwards.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
}
