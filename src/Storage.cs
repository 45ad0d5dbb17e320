using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnityEngine;

public class Storage : MonoBehaviour
{
    public static Storage st;
    public delegate void StorageAction();
    public static event StorageAction storageLoaded;

    public PlayerData pd; //represents PlayerData, sitting in RAM
    public RRHash rrh; //represents RRHash + v2 hash sitting in ram

    private string sdPath; //represents path of sd.json
    private string hsfPath; //represents path of hesh.json

    public List<Level> ClassicLevels;
    public List<Level> ArcadeLevels;
    
    public bool hasSavedData; // represents whether or not we have any saved data...
    public bool storageIsLoaded; //true when we are done loading the player's info

    public List<CosmeticItem> allCosItems; //when save is loaded, this filled, and cos item data is nulled from the pd

    private void Awake()
    {
        // Keeps a single Storage across scene loads; later copies destroy themselves so st always
        // points to the first one.
        if (st == null)
        {        
            DontDestroyOnLoad(gameObject);
            st = this;
        }
        else if (st != this)
        {     
            Destroy(gameObject);
        }
    }

    private void Start()
    {

    }

    #region Save and Load moved to Storage

    /// <summary>
    /// Writes the current player data to sd.json and its hash to hesh.json.
    /// </summary>
    public void Save()
    {
        sdPath = Path.Combine(Application.persistentDataPath , "sd.json");
        hsfPath = Path.Combine(Application.persistentDataPath, "hesh.json");

        DataSecurity ds = new DataSecurity();

        try
        {
            // A missing sd.json is the fresh-install path, which ignores pd and rrh in memory and
            // writes a default PlayerData with a new salt; FreshInstall deletes the files first to
            // land here.
            if (!File.Exists(sdPath)) //if the save file doesnt eexist, create a file, save the data there. This only happens once...
            {
                Debug.Log("<color=purple>Saving FRESH INSTALL</color>");
                Debug.Log("Initial save");

                PlayerData p = new PlayerData();
                RRHash r = new RRHash();

                #region save
                ////////////////// Hash related //////////////////
                string userSalt = ds.GenerateUserSalt();
                // The hash is taken over the pretty-printed JSON, the same string written to
                // sd.json on the next line, so the file on disk and its hash always agree.
                string sdHash = ds.GenerateSDHash(JsonUtility.ToJson(p, true), userSalt);
                r.Setup(sdHash, userSalt);
                File.WriteAllText(sdPath, JsonUtility.ToJson(p, true));
                File.WriteAllText(hsfPath, JsonUtility.ToJson(r, true));
                /////////////////////////////////////////////////
                #endregion

                //////////////////set Storage (st) 's currentSave//////////////////////

                pd = new PlayerData(p);
                st.allCosItems = new List<CosmeticItem>();
                st.allCosItems = pd.SortCosmetics();
                pd.cosmeticItems = null;

                rrh = new RRHash(r);
            }
            else
            {
                Debug.Log("<color=orange>Saving NORMAL</color>");

                // The hash covers the JSON as written, so cosmetics must be nulled before
                // serializing; otherwise the saved file and later hashes would include the
                // cosmetic list.
                pd.cosmeticItems = null; //this needs to be null for save to work properly. we load this from the indiv dirs AFTER save

                string pdJson = JsonUtility.ToJson(pd, true);
                // The existing salt is reused, so the hash file only changes its hash, never its
                // salt, after the first write.
                string sdHash = ds.GenerateSDHash(pdJson, rrh.saltPack); //generate SD hash...
                RRHash r = new RRHash();
                r.Setup(sdHash, rrh.saltPack);

                File.WriteAllText(sdPath, pdJson );
                File.WriteAllText(hsfPath, JsonUtility.ToJson(r, true));
            }
        }
        catch (Exception e)        
        {
            Debug.Log("<color=red>save exception...</color>");
            Debug.Log(e.StackTrace);
        }
    }

    public void Load()
    {
        Debug.Log("loading...");

        sdPath = Path.Combine(Application.persistentDataPath, "sd.json");
        hsfPath = Path.Combine(Application.persistentDataPath, "hesh.json");
        // Set once the save has been read and checked, so a later failure keeps it.
        bool read = false;
        try
        {
            // No hash file means a pre 0.3.0 save: keep sd.json if present and give it a new salt
            // and hash, otherwise start fresh.
            if (!File.Exists(hsfPath))
            {
                //pre 0.3.0 conversion
                if (File.Exists(sdPath))
                {
                    Debug.Log("<color=yellow>pre 0.3.0 version with no hash detected -- keeping playerData thats on file</color>");
                    string json = File.ReadAllText(sdPath);
                    PlayerData strSD = new PlayerData(JsonUtility.FromJson<PlayerData>(json));
                    // Offline currency is zeroed for converted saves before hashing, so the hash
                    // covers the reduced value.
                    strSD.currencyOffline = 0; //no frags offline for pre 0.3.0 players
                    // Written without pretty printing, and the hash is made from this same string,
                    // so Load's check still matches until the next normal save rewrites the file.
                    string nJson = JsonUtility.ToJson(strSD);

                    DataSecurity ds = new DataSecurity();
                    RRHash r = new RRHash();
                    string userSalt = ds.GenerateUserSalt();
                    string sdHash = ds.GenerateSDHash(nJson, userSalt);
                    r.Setup(sdHash, userSalt);

                    File.WriteAllText(sdPath, nJson); //overwrites with new playerData...but keeps info
                    File.WriteAllText(hsfPath, JsonUtility.ToJson(r, true)); //creating hash file

                    pd = new PlayerData(strSD);
                    st.allCosItems = new List<CosmeticItem>();
                    st.allCosItems = pd.SortCosmetics();
                    pd.cosmeticItems = null;

                    rrh = r;
                    read = true;
                    UpdateSettings();
                }
                else
                {
                    Debug.Log("<color=yellow>pre 0.3.0 version with no hash detected</color>");
                    Debug.Log("<color=yellow>no save file...creating a fresh install</color>");
                    FreshInstall();
                }
            }
            else
            {
                if (File.Exists(sdPath))
                {
                    // Set before the hash check, so it stays true even when a mismatch leads to a
                    // fresh install.
                    st.hasSavedData = true;

                    // READ HASH... 
                    string j = File.ReadAllText(hsfPath);
                    rrh = JsonUtility.FromJson<RRHash>(j);

                    // HASH THE DATA YOU READ!!! compare that with the hash under
                    string rj = File.ReadAllText(sdPath);
                    DataSecurity ds = new DataSecurity();
                    string rh = rrh.hashBrown;
                    string gh = ds.GenerateSDHash(rj, rrh.saltPack);
                    
                    // The stored hash must equal a fresh hash of the exact bytes on disk under the
                    // stored salt; any edit to sd.json, or a salt that no longer matches, sends
                    // the player to a fresh install.
                    if (rh.CompareTo(gh) == 0)
                    {
                        Debug.Log("<color=green>hash is the same!</color>");
                        pd = new PlayerData(JsonUtility.FromJson<PlayerData>(rj));
                        st.allCosItems = new List<CosmeticItem>();
                        st.allCosItems = pd.SortCosmetics();
                        pd.cosmeticItems = null;
                    }
                    else
                    {
                        Debug.Log("<color=red>hash is different...creating a fresh install!</color>");
                        FreshInstall();
                    }

                    // Runs after both branches, so a fresh install here also has its settings
                    // pushed out; the fresh-install paths elsewhere skip this.
                    read = true;
                    UpdateSettings();
                }
                else
                {
                    Debug.Log("<color=purple>no save file...creating a fresh install</color>");
                    FreshInstall();
                }
            }
        }
        catch( Exception e )
        {
            Debug.Log("<color=black>load exception...creating a fresh install</color>");
            Debug.Log(e.StackTrace);
            // A read, parse or write failure before the save was read and checked falls back to a
            // fresh install, which discards it; one after that keeps the save.
            if (!read) FreshInstall();
        }
        
        // Runs after every branch, so pd must be set by now; if the fallback save also failed, pd
        // may still be null here.
        Controller.c.numberOfLvls = pd.GetNumLvls();
        // NONE counts as classic; only PORTALS and MAGNETS levels go to arcade, and any other
        // difficulty is in neither list.
        ClassicLevels = pd.playerLevels.FindAll(l => l.difficulty == Difficulty.NONE || l.difficulty == Difficulty.EASY || l.difficulty == Difficulty.MEDIUM || l.difficulty == Difficulty.HARD || l.difficulty == Difficulty.BONUS);
        ArcadeLevels = pd.playerLevels.FindAll(l => l.difficulty == Difficulty.PORTALS || l.difficulty == Difficulty.MAGNETS);
        storageIsLoaded = true;

        // Fires only once loading is done, so listeners can read pd and the level lists; with no
        // subscribers nothing is called.
        if ( storageLoaded != null ) //if event isnt null
        {
            storageLoaded();
        }
        else
        {
            Debug.Log("storageLoaded is null");
        }
    }

    private void FreshInstall()
    {
        try
        {
            if (File.Exists(sdPath))
            {
                // Deleting both files makes Save take its first-run branch and write a default
                // save with a new salt.
                File.Delete(sdPath);                
            }
            if (File.Exists(hsfPath))
            {
                File.Delete(hsfPath);               
            }
        }
        catch (Exception e)
        {
            // A failed delete is only logged; Save still runs and may take the normal branch if
            // sd.json remains.
            Debug.Log(e.StackTrace);            
        }

        // if it doesnt exist, create it.
        Save();
    }

    //stuff that should be updated whenever the data is loaded
    private void UpdateSettings()
    {
        if( SoundFXController.s != null  )
        {
            SoundFXController.s.soundEnabled = pd.sound_on;
        }

        // Changed only in memory; it reaches disk on the next Save.
        pd.initialPlay = false; //set intial play to false once the save has been loaded.
        Controller.c.initialPlay = false;

        Controller.c.askForReviews = pd.askForReviews;
    }

    #endregion

}
