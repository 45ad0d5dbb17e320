using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game and loads its scenes; it sits on the first scene's object, which Storage keeps
/// across scene loads.
/// </summary>
public class Controller : MonoBehaviour
{
    public static Controller c;

    public Level current_level;
    public Level previous_level;
    public string previous_scene;

    public int numberOfLvls;
    public bool initialPlay = true;
    public bool askForReviews = true;
    public bool maybeL8tr;
    public float reviewTimer;
    public bool triggerReview;
    public bool bundleNotification = true;
    public int ad_wait_time;

    public List<SVGAsset> icons;

    private void Awake()
    {
        if (c == null)
        {
            DontDestroyOnLoad(gameObject);
            c = this;
        }
        else if (c != this)
        {
            Destroy(gameObject);
        }
    }

    // Start runs after every object of the first scene has woken, so the other handles are set.
    private void Start()
    {
        Storage.st.Load();
        // The login fills the catalog, which IAP needs before it starts.
        PlayFabController.playfab_control.LoginWithDeviceID(false);
        UnityIAPManager.unityiap_manager.INIT_IAP();
        LoadScene("Menu", SceneManager.GetActiveScene().name);
    }

    public void LoadScene(string scene_name, string previous_scene)
    {
        this.previous_scene = previous_scene;
        SceneManager.LoadScene(scene_name);
    }

    public void LoadLevel(string scene_name)
    {
        // LevelSelect opens the sector of the level last played, so both name the level loaded.
        previous_level = current_level = Storage.st.pd.FindLvl(scene_name);
        LoadScene(scene_name, SceneManager.GetActiveScene().name);
    }
}
