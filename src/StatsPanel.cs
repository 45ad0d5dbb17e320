using TMPro;
using UnityEngine;

/// <summary>
/// The player's figures in the profile panel, counted over the classic and arcade levels.
/// </summary>
public class StatsPanel : MonoBehaviour
{
    public TextMeshProUGUI stars_text;
    public TextMeshProUGUI levels_text;
    public TextMeshProUGUI attempts_text;

    /// <summary>
    /// A level counts as finished once it has a best time above zero.
    /// </summary>
    public void SetStats()
    {
        int finished = 0;
        int attempts = 0;

        foreach (Level l in Storage.st.ClassicLevels)
        {
            if (l.best_time > 0)
                finished++;
            attempts += l.attempts;
        }

        foreach (Level l in Storage.st.ArcadeLevels)
        {
            if (l.best_time > 0)
                finished++;
            attempts += l.attempts;
        }

        this.stars_text.text = Storage.st.pd.CalculateTotalStars().ToString();
        this.levels_text.text = finished.ToString();
        this.attempts_text.text = attempts.ToString();
    }
}
