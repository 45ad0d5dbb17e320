using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in: Login asks for the read permissions and runs the caller's callback once the answer
/// (and, when signed in, the user's name) is in.
/// </summary>
public class FacebookController : MonoBehaviour
{
    public static FacebookController fbc;

    public delegate void FBCallback();

    // The signed-in user's Facebook name; hides Object.name on purpose (MainMenu.AdjustFacebookButton shows it).
    public new string name;

    private void Awake()
    {
        fbc = this;
        if (!FB.IsInitialized)
        {
            FB.Init(() => print("Facebook initialised"));
        }
    }

    public void Login(FBCallback callback)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, result =>
        {
            if (!FB.IsLoggedIn)
            {
                print(result.Cancelled ? "Facebook login cancelled" : "Facebook login failed: " + result.Error);
                callback();
                return;
            }

            print("Facebook login: " + result.AccessToken.UserId);
            FB.API("/me?fields=name", HttpMethod.GET, me =>
            {
                if (me.Error == null)
                {
                    name = (string)me.ResultDictionary["name"];
                }
                callback();
            });
        });
    }

    /// <summary>
    /// After the menu's Facebook login: shows the user's name on the menu's button.
    /// </summary>
    public void InviteCallback()
    {
        if (FB.IsLoggedIn)
        {
            MainMenu.mm.AdjustFacebookButton();
        }
    }

    /// <summary>
    /// After the profile's Facebook login: links the PlayFab account (no token when not signed in, which
    /// PlayFabController answers with failedFacebookLink).
    /// </summary>
    public void LinkPlayFabCallback()
    {
        PlayFabController.playfab_control.LinkFacebook(FB.IsLoggedIn ? AccessToken.CurrentAccessToken.TokenString : null);
    }
}
