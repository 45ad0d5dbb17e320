/*
 * Runs the game without a screen and reports its state. An optional argument becomes the data
 * folder, the server title is filled and the first scene built, then frames are stepped until the
 * Menu scene is active or 600 frames have passed. Afterwards it reads the player data in
 * Storage.st and the PlayFab controller, prints a summary, and prints any exception lines from
 * Host.log.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The start: does the engine's part (data folder, version, server title, first scene, frames)
    /// and prints what the game's own objects then hold.
    /// Usage: dotnet run --project example [data folder]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.echo = false;
            if (args.Length > 0)
            {
                // The folder is created first, and GetFullPath turns a relative argument into an
                // absolute persistentDataPath.
                Directory.CreateDirectory(args[0]);
                Application.persistentDataPath = Path.GetFullPath(args[0]);
            }
            Application.version = "1.0.0";
            Title.Fill();
            FirstScene.Build();
            // The loop stops after 600 frames even if Menu never loads.
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != "Menu"; i++)
                Host.Frame();
            // One extra frame runs whether the loop stopped on Menu or at the limit.
            Host.Frame();

            PlayerData pd = Storage.st.pd;
            Console.WriteLine("data folder:     " + Application.persistentDataPath);
            // If Host.log holds "hash is the same!", the save was read back; otherwise a new one
            // was written.
            Console.WriteLine("save:            " + (Host.log.Exists(l => l.Contains("hash is the same!")) ? "loaded, hash matched" : "fresh install written"));
            Console.WriteLine("active scene:    " + SceneManager.GetActiveScene().name);
            Console.WriteLine("levels loaded:   " + pd.playerLevels.Count + " (classic " + Storage.st.ClassicLevels.Count + ", arcade " + Storage.st.ArcadeLevels.Count + ")");
            Console.WriteLine("logged in:       " + PlayFabController.playfab_control.logged_in + " as " + PlayFabController.playfab_control.playfab_id);
            Console.WriteLine("credits (CR):    " + pd.GetTotalCurrency());
            Console.WriteLine("gems (GE):       " + pd.GetTotalGemsCurrency());
            Console.WriteLine("total stars:     " + pd.CalculateTotalStars());
            Console.WriteLine("sk002:           owned " + pd.shipList.Find(s => s.pf_item_id == "sk002").is_owned + ", price " + pd.shipList.Find(s => s.pf_item_id == "sk002").price);
            foreach (string line in Host.log)
                if (line.StartsWith("Exception") || line.Contains("Exception:"))
                    Console.WriteLine("logged:          " + line);
        }
    }
}
