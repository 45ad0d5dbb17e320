using UnityEngine;

/// <summary>
/// Times a level run from the level's start and records how it ended in the save.
/// </summary>
public class ScoreController : MonoBehaviour
{
    public static ScoreController sc;

    private float start_time;

    void Awake()
    {
        sc = this;
    }

    void Start()
    {
        start_time = Time.time;
    }

    /// <summary>
    /// Records the run's time as an attempt (a new best time when it is one), saves, and reports a
    /// new best to the level's leaderboard in milliseconds.
    /// </summary>
    public void GoalReached()
    {
        float time = Time.time - start_time;
        Level level = Controller.c.current_level;
        bool new_best = Storage.st.pd.UpdateLevelGR(level, time);
        Storage.st.Save();
        print("Goal reached in " + time + " s, new best: " + new_best);

        if (new_best)
        {
            Social.ReportScore((long)(time * 1000), level.leaderboard_id, success => print("Leaderboard " + level.leaderboard_id + " report: " + success));
        }
    }

    /// <summary>
    /// A failed run counts as an attempt.
    /// </summary>
    public void GoalFailed()
    {
        Storage.st.pd.UpdateLevelGF(Controller.c.current_level);
        Storage.st.Save();
        print("Goal failed");
    }
}
