/*
 * Exposes its panels through a static reference set in Awake, so other code can reach them once
 * this object has awoken.
 */
using UnityEngine;

public class LSCanvas : MonoBehaviour
{
    public static LSCanvas ls;
    public GameObject difficultyPanel;
    public GameObject levelOverlay;
    public GameObject settingsPanel;
    public GameObject reviewPanel;
    void Awake()
    {
        ls = this;
    }
}
