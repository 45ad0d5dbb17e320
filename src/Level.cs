/*
 * Serializable record of a level's names, scene, timings, attempts, leaderboard identifiers and
 * difficulty, with methods that turn a time into zero to three stars.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu (menuName="Level")]
public class Level
{
    public string display_name;
    public string number;
    public string scene_name;
    public float best_time;
    public float three_star_time;
    public float two_star_time;
    public int attempts;
    public string leaderboard_id;
    public string iosLeaderboard_id;
    public Difficulty difficulty;
    public Level(string dnamo, string numo, string sceneo, float besttimeo, float three_st, float two_st, int attempto, string leaderboardo, Difficulty diffo)
    {
        display_name = dnamo;
        number = numo;
        scene_name = sceneo;
        best_time = besttimeo;
        three_star_time = three_st;
        two_star_time = two_st;
        attempts = attempto;
        leaderboard_id = leaderboardo;
        difficulty = diffo;
    }
    /// <summary>
    /// Same as the previous constructor, but also stores the iOS leaderboard identifier, which the
    /// other constructor leaves unset.
    /// </summary>
    public Level(string dnamo, string numo, string sceneo, float besttimeo, float three_st, float two_st, int attempto, string leaderboardo, string iosLeaderboardo, Difficulty diffo)
    {
        display_name = dnamo;
        number = numo;
        scene_name = sceneo;
        best_time = besttimeo;
        three_star_time = three_st;
        two_star_time = two_st;
        attempts = attempto;
        leaderboard_id = leaderboardo;
        iosLeaderboard_id = iosLeaderboardo;
        difficulty = diffo;
    }

    /// <summary>
    /// A best time of zero or less means no finish and yields zero. Otherwise it gives one star,
    /// plus one at or under the two-star time, plus one strictly under the three-star time. With
    /// limits of 30 and 45, a best of 40 gives 2, and a best of 30 also gives 2.
    /// </summary>
    public int CalculateStars() {
        int temp = 0;
        if (best_time > 0)
        {
            temp++;
        }
        else {
            return 0;
        }
        if (best_time <= two_star_time)
        {
            temp++;
        }
        if (best_time < three_star_time)
        {
            temp++;
        }

        return temp;
    }
    /// <summary>
    /// Scores any time with the same thresholds, but a time of zero or less does not return early,
    /// so it can still collect the second and third stars.
    /// </summary>
    public int CalculateStars(float time)
    {
        int temp = 0;
        if (time > 0)
        {
            temp++;
        }
        if (time <= two_star_time)
        {
            temp++;
        }
        if (time < three_star_time)
        {
            temp++;
        }

        return temp;
    }
}
