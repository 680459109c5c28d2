/*
 * Checks Facebook login and logout against a scripted FB.User, and what each leaves in
 * PlayerPrefs, the labels and the canon locks. A first login links the current guest account. A
 * later login from a fresh start loads that linked account back. A logout returns to the guest.
 * Failed or offline attempts leave the switch off and the player disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests : GameTest
{
    static ApiManager Api { get { return ApiManager.Instance; } }

    /// <summary>
    /// Builds a profile whose first name holds embedded quotation marks; the login path has to
    /// carry it through for the first test to pass.
    /// </summary>
    static Dictionary<string, object> User(string tokenForBusiness)
    {
        return new Dictionary<string, object> { ["id"] = "1", ["first_name"] = "Sam \"Sammy\"", ["last_name"] = "Sample", ["email"] = "s@example.com", ["token_for_business"] = tokenForBusiness };
    }

    /// <summary>
    /// Rewriting the prefs file with only the tutorial flag drops the saved tokens and connection,
    /// so the next Play registers a fresh guest.
    /// </summary>
    void NewGame()
    {
        Quit();
        File.WriteAllText(Prefs, TutoEnded);
        Play();
    }

    [Fact]
    public void LoginLinksTheGuestOrLoadsTheLinkedAccountAndLogoutGoesBack()
    {
        Play();
        string name = "Fay" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Get<InputField>("NameInput").text = name;
        Api.ChangeName();
        Get<Canon>("Canon2").UnLocked();
        // The business token is built from the random name, so each run links a Facebook account
        // the server has not seen before.
        FB.User = User("tfb-" + name);
        FacebookManager.Instance.LogInLogOut();
        Until(() => PlayerPrefs.GetInt("Connected") == 1);
        // A merged value of 1 marks that the guest account was linked rather than replaced.
        Assert.Equal(1f, PlayerPrefs.GetFloat("merged"));
        Assert.Equal("Log out", Get<Text>("FbLabel").text);
        string first = Api.accessToken;

        FacebookManager.Instance.FacebookLogout();
        Until(() => Api.accessToken != first);
        Assert.Equal(0, PlayerPrefs.GetInt("Connected"));
        Assert.Equal(CanonStatu.Locked, Get<Canon>("Canon2").CanonStatu);
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("Disconnected from Facebook", Get<Text>("Message").text);

        // On a fresh start, logging in with the same Facebook user loads the linked account. The
        // name and the unlocked Canon2 come back, the new guest token is kept under its own key,
        // and merged stays 0.
        NewGame();
        string guest = Api.accessToken;
        FacebookManager.Instance.LogInLogOut();
        Until(() => Get<Text>("Message").text == "Connected to Facebook");
        Assert.Equal(name, Api.Name);
        Assert.Equal(CanonStatu.UnLocekd, Get<Canon>("Canon2").CanonStatu);
        Assert.Equal(guest, PlayerPrefs.GetString("gestaccessTokenKey"));
        Assert.Equal(1, PlayerPrefs.GetInt("Connected"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("merged"));

        FacebookManager.Instance.FacebookLogout();
        // Logout swaps back to the stored guest token and its own name, and Canon2 locks again.
        Until(() => Api.accessToken == guest && Api.Name != name);
        Until(() => Get<Canon>("Canon2").CanonStatu == CanonStatu.Locked);
        Assert.Equal(0, PlayerPrefs.GetInt("Connected"));
    }

    [Fact]
    public void FailedLoginsLogOutAndSwitchOff()
    {
        Play();
        Transform knob = PanelSetting.Instance.Fb.Knob;
        // There are three failing users: no profile at all, a profile without id or token, and an
        // empty business token.
        foreach (Dictionary<string, object> user in new[] { null, new Dictionary<string, object> { ["first_name"] = "No" }, User("") })
        {
            // The knob is reset to zero first, so the wait below ends only when the code itself
            // moves it to -98.
            knob.localPosition = new Vector3();
            FB.User = user;
            FacebookManager.Instance.LogInLogOut();
            Until(() => knob.localPosition.x == -98f);
            Assert.False(FB.IsLoggedIn);
            Assert.Equal(0, PlayerPrefs.GetInt("Connected"));
        }

        // Without network the login is refused at once, with no frames run. Logout then only moves
        // the knob to the other side.
        Application.internetReachability = NetworkReachability.NotReachable;
        knob.localPosition = new Vector3();
        FacebookManager.Instance.LogInLogOut();
        Assert.Equal(-98f, knob.localPosition.x);
        Assert.Equal("Please check your Internet connection", Get<Text>("Message").text);
        FacebookManager.Instance.FacebookLogout();
        Assert.Equal(98f, knob.localPosition.x);
    }
}
