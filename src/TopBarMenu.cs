using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the top bar's panels from opening over each other: a panel that opens asks it to close
/// the others and waits until they have slid away. A scene may lack any of the panels.
/// </summary>
public class TopBarMenu : MonoBehaviour
{
    public static TopBarMenu tbm;

    //The other top bar panels it knows and closes
    public SettingsPanel settings_panel;
    public RMPanel rm_panel;

    /// <summary>
    /// True while closed panels are still moving out.
    /// </summary>
    public bool waiting;

    void Awake()
    {
        tbm = this;
    }

    public bool Ready()
    {
        return !this.waiting;
    }

    public bool Waiting()
    {
        return this.waiting;
    }

    /// <summary>
    /// The real-money panel turns off at once. The settings panel slides out over 0.2 s, so
    /// waiting turns true at once and stays so for 0.3 s of real time; with it shut there is no
    /// wait.
    /// </summary>
    public void CloseAllPanels()
    {
        if (this.rm_panel != null)
        {
            this.rm_panel.Close();
        }

        if (this.settings_panel != null && this.settings_panel.is_open)
        {
            this.settings_panel.Close();
            this.waiting = true;
            StartCoroutine(WaitForPanels());
        }
    }

    private IEnumerator WaitForPanels()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        this.waiting = false;
    }
}
