/*
 * Checks that one Scene.Start writes sd.json and hesh.json, logs in to PlayFab, initializes IAP
 * and ends with Menu as the active scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesTheSaveLogsInAndOpensTheMenu()
    {
        Scene.Start();

        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sd.json")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "hesh.json")));
        Assert.True(PlayFabController.playfab_control.logged_in);
        Assert.True(UnityIAPManager.unityiap_manager.IsInitialized());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
