using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Hands the game's analytics events to GameAnalytics.
/// </summary>
public class GameAnalyticsController : MonoBehaviour
{
    public static GameAnalyticsController ga_control;

    private void Awake()
    {
        ga_control = this;
    }

    public void DesignEvent(string event_id)
    {
        GameAnalytics.NewDesignEvent(event_id);
    }
}
