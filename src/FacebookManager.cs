/*
 * Links the player's game account to a Facebook login through the Facebook Unity SDK and
 * ApiManager. Logging in first syncs progress, stores the current guest tokens under separate
 * PlayerPrefs keys, asks for profile permissions, fetches the profile and posts it to the connect
 * endpoint; the reply decides whether the accounts were merged or whether the Facebook account's
 * tokens and profile replace the local ones. Logging out syncs, then restores the guest tokens, or
 * starts a fresh registered player when the accounts were merged or no guest token exists. The
 * PlayerPrefs int "Connected" and float "merged" keep the link state between sessions.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance;
    public IDictionary<string, object> FBUserDetails { get; private set; }
    public IDictionary<string, object> FBUserPicUrl { get; private set; }
    public Transform FbButton;


    private void Awake()
    {
        // Each Awake overwrites Instance, so the most recently woken object is the one other code
        // reaches.
        Instance = this;

        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                    FB.ActivateApp();
            }, isGameShown =>
            {
                // The SDK reports when its own UI hides the game; time scale 0 pauses gameplay
                // until it reports the game shown again.
                if (!isGameShown)
                    Time.timeScale = 0;
                else
                    Time.timeScale = 1;
            });
        }
        else
            FB.ActivateApp();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Login starts only when the network is reachable and the sync reply parses. If "Connected" is
    /// already 1, no login starts and the settings switch is turned off.
    /// </summary>
    public void LogInLogOut() {
        if (ApiManager.Instance.CheckInternetAvailbility()) {

            ApiManager.Instance.SyncData((Response r) => {
                if (r != null)
                {
                    Debug.LogError("Sync success");
                    if (PlayerPrefs.GetInt("Connected", 0) == 0)
                    {

                        // The guest tokens are stored before login so FacebookLogout can restore
                        // them if the accounts are not merged.
                        PlayerPrefs.SetString("gestaccessTokenKey", ApiManager.Instance.accessToken);
                        PlayerPrefs.SetString("gestrefreshTokenKey", ApiManager.Instance.refreshToken);
                        PlayerPrefs.SetFloat("merged", 0);
                        FacebookLogin();
                    }
                    else
                    {
                        PanelSetting.Instance.Fb.SwitchOff();
                    }
                }
                else
                {
                    PanelSetting.Instance.Fb.SwitchOff();
                    SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("PleasecheckyourInternetconnection"));
                }
            });
        }
        else
        {
            PanelSetting.Instance.Fb.SwitchOff();
            SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("PleasecheckyourInternetconnection"));
        }
    }
    public bool IsFbConnected()
    {
        return PlayerPrefs.GetInt("Connected", 0) == 1;
    }
    public void FacebookLogin()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Login begin");
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    /// <summary>
    /// The sync reply is not checked, so logout continues even when sync fails. While connected:
    /// merged 0 with a stored guest token restores that token and reloads its profile into the
    /// game; merged 1, or no guest token, resets the game and registers a new player. In every case
    /// "Connected" becomes 0 and the SDK logs out.
    /// </summary>
    public void FacebookLogout() {
        if (ApiManager.Instance.CheckInternetAvailbility())
        {

            ApiManager.Instance.SyncData((Response sync) => {
                if (PlayerPrefs.GetInt("Connected", 0) == 1)
                {
                    if (PlayerPrefs.GetFloat("merged", 0) == 0)
                    {
                        ApiManager.Instance.accessToken = PlayerPrefs.GetString("gestaccessTokenKey");
                        ApiManager.Instance.refreshToken = PlayerPrefs.GetString("gestrefreshTokenKey");
                        if (ApiManager.Instance.accessToken.Length != 0)
                        {
                            ApiManager.Instance.SaveToken();
                            ApiManager.Instance.GetInfos((Response res) =>
                            {
                                ApiManager.Instance.UpdateGame(res);
                                SaveManager.Instance.Save();
                            });
                        }
                        else {

                            Debug.LogError("new account 1");
                            ApiManager.Instance.UpdateGame();
                            ApiManager.Instance.Register((Response r) => {

                            });
                        }

                    }
                    else
                    {
                        Debug.LogError("new account 2");
                        ApiManager.Instance.UpdateGame();
                        ApiManager.Instance.Register((Response r) => {

                        });
                    }
                }
                PlayerPrefs.SetInt("Connected", 0);
                FB.LogOut();
                SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("fbdisconnected"));
            });

        }
        else
        {
            // No logout happened, so the switch is put back on to match the still-linked state.
            PanelSetting.Instance.Fb.SwitchOn();
            SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("PleasecheckyourInternetconnection"));
        }
    }
    private void AuthCallback(ILoginResult Result)
    {
        Debug.LogError(Result);
        // Any login result that leaves the SDK logged out, including a cancel, clears the link
        // flag and turns the switch off.
        if (FB.IsLoggedIn)
        {
            foreach (string perm in AccessToken.CurrentAccessToken.Permissions)
            {
                if (Debug.isDebugBuild)
                    Debug.Log(perm);
            }
            FetchFBProfile();
        }
        else
        {
            FB.LogOut();
            PanelSetting.Instance.Fb.SwitchOff();
            PlayerPrefs.SetInt("Connected", 0);
            Debug.LogError("User cancelled login");
        }
    }
    private void FetchFBProfile()
    {
        // token_for_business is requested because it becomes the id_code sent to the connect
        // endpoint.
        FB.API("/me?fields=id,first_name,last_name,email,token_for_business", HttpMethod.GET, FetchProfileCallback, new Dictionary<string, string>());
    }
    private void FetchProfileCallback(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            Debug.LogError("result fb  erreur");
            Debug.LogError(result.Error);
            FB.LogOut();
            PlayerPrefs.SetInt("Connected", 0);
            PanelSetting.Instance.Fb.SwitchOff();
        }
        else
        {
            FBUserDetails = result.ResultDictionary;
            // The names are escaped for JSON; the id_code is inserted unchanged.
            string body = "{\"id_code\":\"" + FBUserDetails["token_for_business"].ToString() + "\",\"type\":\"facebook\",\"firstName\":\"" + JsonHelper.Escape(FBUserDetails["first_name"].ToString()) + "\",\"lastName\":\"" + JsonHelper.Escape(FBUserDetails["last_name"].ToString()) + "\"}";

            ApiManager.Instance.Connect(body, (Response res) => {
                if (res.error.code == ResponseCode.NoError)
                {
                        // A "Connection" label marks a first link for this account: it is recorded
                        // as merged and connected and the button text changes to the logout label.
                        if (res.task.label == "Connection")
                        {
                            PlayerPrefs.SetFloat("merged", 1);
                            Debug.LogError("First Game First Connection");
                            PlayerPrefs.SetInt("Connected", 1);
                            FbButton.GetChild(0).GetComponent<Text>().text = LocalizationManager.instance.GetLocalizedValue("LogoutFb");
                        }
                        else
                        {
                            // Otherwise, the server either merged the accounts, or returned
                            // another player whose tokens replace the local ones; that player's
                            // profile is then loaded into the game, and merged 0 lets a later
                            // logout return to the guest tokens.
                            if (res.data.value.player.merged) {
                                PlayerPrefs.SetFloat("merged", 1);
                                Debug.LogError("merged");
                                PlayerPrefs.SetInt("Connected", 1);
                            } else {
                            Debug.LogError("start update acctoken \n");
                            ApiManager.Instance.accessToken = res.data.value.accessToken;
                            ApiManager.Instance.refreshToken = res.data.value.refreshToken;
                            ApiManager.Instance.SaveToken();
                            ApiManager.Instance.GetInfos((Response player) => {
                                    ApiManager.Instance.UpdateGame(player);
                                    SaveManager.Instance.Save();
                                    SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("fbconnected"));
                                    PlayerPrefs.SetInt("Connected", 1);
                                    PlayerPrefs.SetFloat("merged", 0);
                                });
                            }
                        }
                }
                else
                {
                    Debug.LogError("res erreur==0");
                    FB.LogOut();
                    PlayerPrefs.SetInt("Connected", 0);
                    PanelSetting.Instance.Fb.SwitchOff();
                }
            });
        }
    }
}
