// Stand-in for Google Analytics' Unity plugin (GoogleAnalyticsV3), no network: records the sessions it is told about.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public int SessionsStarted { get; private set; }
    public bool InSession { get; private set; }

    public void StartSession()
    {
        SessionsStarted++;
        InSession = true;
    }
}
