/*
 * Talks to a versioned REST game service and keeps the player's session tokens. Every URL is built
 * as Uri + version + endpoint + appId, and the Get and Post coroutines add the stored access token
 * as the Authorization header, show the Loading object while waiting, and send server-reported
 * errors to Check, which refreshes the token, registers a new player, or passes the reply through.
 * Public wrappers such as Register, Connect and BuyItem start those coroutines and give the parsed
 * Response to the caller's callback. On start, tokens are read from PlayerPrefs, then the server
 * is pinged, the app version compared, and the player either registered or fetched before the
 * title screen continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Monetization;
public class ApiManager : MonoBehaviour
{
    [Header("Service")]
    public string Uri = "http://203.0.113.10:9004/clrf/api";
    public string version = "/v1";
    public string appId = "?app_id=YOUR_APP_ID";
    public string getInfosApp = "/app/infos";
    public string pingServer = "/app/ping";
    public string getLeaderboard = "/leaderboard";
    public string getItems = "/items";
    public string getAchievements = "/achievements";
    public string postRefreshToken = "/player/refresh_token";
    public string postConnect ="/player/connect";
    public string postEditNickname = "/player/nickname";
    public string postSetupDevice = "/player/setup_device";
    public string postBuyFloos = "/player/buy_floos";
    public string postEndSession = "/session/end";
    public string postBuyItem = "/item/buy";
    public string postApplyItem = "/item/apply";
    public string postConsumeItem = "/item/consume";
    public string postSyncAchievment = "/achievement/sync";
    public string postSyncPlayer = "/player/sync";
    public string postClaimAchievment = "/achievement/claim";
    [Header("Get End Points")]
    public string getInfos;
    [Header("Post End Points")]
    public string postRegister;
    public string postAuth;
    [SerializeField]
    public string accessToken = "";
    [SerializeField]
    public string refreshToken = "";
    /// <summary>
    /// The two key fields below name the PlayerPrefs entries that SaveToken and LoadToken use and
    /// that Check deletes before registering again.
    /// </summary>
    string authorization = "Authorization";
    string accessTokenKey = "access_token";
    string refreshTokenKey = "refresh_token";

    /// <summary>
    /// OnApplicationPause uploads progress only while this is false and then sets it from the sync
    /// result.
    /// </summary>
    public bool synced = true;
    /// <summary>
    /// Seconds, assigned to UnityWebRequest.timeout for every Get and Post; the ping in
    /// CheckServerUp does not use it.
    /// </summary>
    public int timeout = 5;
    public static ApiManager Instance;

    public string Name;
    public Text NameTxt;
    public InputField NameInput;

    [Header("Sync")]
    public Canon canon1;
    public Canon canon2;
    public Canon canon3;
    public Canon canon4;
    public UltiPower ulti;
    void Awake()
    {
        // Only the first instance becomes Instance and survives scene loads; any later copy still
        // runs the rest of Awake and creates its own SyncObj.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        // SyncData fills this single object on every call instead of building a new one.
        SyncObj = new Sync();
    }
    void Start()
    {
        // Tokens must be loaded before the ping, because CheckServerUp branches on whether
        // accessToken is empty.
        LoadToken();
        if (CheckInternetAvailbility())
        {
            StartCoroutine(CheckServerUp());
        }
        else {
            // Offline path: the spinner image is hidden and the title animation starts at once,
            // without contacting the server.
            Loading.transform.GetChild(0).GetComponent<Image>().enabled = false;
            Debug.Log("internet dwn");
            SingletonMonoBehaviour<TitleController>.Instance.StartAnim();
        }
    }
    /// <summary>
    /// The label changes before the server answers; the previous text is kept in Currentname and
    /// restored when the server rejects the name, or at once when the new name is empty or starts
    /// with a space (e.g. "Bob" with input "" or " x" goes back to "Bob").
    /// </summary>
    public void ChangeName() {
        string Currentname = NameTxt.text;
        NameTxt.text = NameInput.text;
        NameInput.text = "";
        if (NameTxt.text.Length > 0 && NameTxt.text[0].ToString() != " ")
        {
            // Only the user-typed text goes through JsonHelper.Escape before it is placed between
            // quotes in the hand-built JSON body.
            string body = "{\"nickname\":\"" + JsonHelper.Escape(NameTxt.text) + "\"}";
            Instance.EditNickname(body, (Response res) => {
                if (res.error.code == ResponseCode.NoError)
                {
                    UpdateName(NameTxt.text);
                }
                else
                {
                    NameTxt.text = Currentname;
                }
            });
        }
        else
        {
            NameTxt.text = Currentname;
        }
    }
    /// <summary>
    /// SetName changes only the field and the label; this also saves through SaveManager, and
    /// GetInfos uses it to store the server nickname.
    /// </summary>
    public void UpdateName(string name)
    {
        SetName(name);
        SaveManager.Instance.Save();
    }
    public void SetName(string name)
    {
        Name = name;
        NameTxt.text = name;
    }
    public GameObject Loading;

    #region Check Server
    [Header("Connexion")]
    public bool Connected;
    internal bool CheckInternetAvailbility()
    {
        // Reachability only reports whether a network route exists; whether the server answers is
        // tested by CheckServerUp.
        Connected = Application.internetReachability != NetworkReachability.NotReachable;
        return Connected;
    }
    /// <summary>
    /// The ping uses the WWW API with no token and no timeout. The reply's android version and
    /// Application.version are compared as System.Version, so both must be dotted numbers; e.g.
    /// server "1.2.0" against app "1.1.5" marks the build outdated, sets Connected false and later
    /// shows the update panel instead of the title animation.
    /// </summary>
    public IEnumerator CheckServerUp() {
        bool Uptodate = true;
        Loading.SetActive(true);
        WWW www = new WWW(Uri + version + pingServer + appId);
        yield return www;
        // The body is parsed before the error check, so a transport error and an unreadable reply
        // both count as the server being down.
        Response ping = Response.Deserlize(www.text);
        if (www.error != null || ping == null)
        {
            Connected = false;
            Debug.Log("Server Down " + www.error);
        }
        else {
            if (new System.Version(ping.data.value.appVersion.android) > new System.Version(Application.version)) { 
                Debug.Log("Old Version");
                Connected = false;
                Uptodate = false;
            }
            if (Connected) {
                // With no stored token the device registers as a new player; with one, GetInfos
                // loads the profile and its nickname.
                if (accessToken == "")
                {
                    Register((Response r) => {
                        // Register sets accessToken only on a NoError reply, so checking the token
                        // here stands in for checking the response code.
                        if (accessToken != "")
                            Debug.LogError("Server Up and  runnin");
                        else
                        {
                            Connected = false;
                            Debug.LogError("Server Down");
                        }
                    });
                }
                else
                {

                    GetInfos(res =>
                    {
                    });  
                }
            }
        }
        www.Dispose();
        Loading.SetActive(true);
        // The title screen waits three seconds after the ping whatever the outcome; the Register
        // or GetInfos callbacks run on their own coroutines and are not awaited.
        yield return new WaitForSeconds(3);
        Loading.SetActive(false);
        Loading.transform.GetChild(0).GetComponent<Image>().enabled = false;
        if (Uptodate)
        {
            SingletonMonoBehaviour<TitleController>.Instance.StartAnim();
        }
        else {
            SingletonMonoBehaviour<TitleController>.Instance.UpdatePanel();
        }
    }
    /// <summary>
    /// Needs at least five items in fixed order: indices 0 to 3 feed canon1 to canon4 and index 4
    /// feeds ulti; the server score becomes the profile Level.
    /// </summary>
    internal void UpdateGame(Response res) {
        GameManager.Instance.MyPlayerProfile.SetGold(res.data.value.gold);
        GameManager.Instance.MyPlayerProfile.Level = res.data.value.score;
        canon1.UpdateValues(res.data.value.items[0]);
        canon2.UpdateValues(res.data.value.items[1]);
        canon3.UpdateValues(res.data.value.items[2]);
        canon4.UpdateValues(res.data.value.items[3]);
        ulti.UpdateValues(res.data.value.items[4]);
    }
    /// <summary>
    /// Resets to a fresh-player state: zero gold, level 1, and the default values of every cannon
    /// and the ultimate.
    /// </summary>
    internal void UpdateGame()
    {
        GameManager.Instance.MyPlayerProfile.SetGold(0);
        GameManager.Instance.MyPlayerProfile.Level = 1; 
        canon1.UpdateValues(); 
        canon2.UpdateValues();  
        canon3.UpdateValues();  
        canon4.UpdateValues(); 
        ulti.UpdateValues();   
    }
    #endregion
    /// <summary>
    /// Posts the stored refresh token; on NoError only the access token is replaced and saved. The
    /// callback runs only on success, so a retry queued by Check waits on a successful refresh.
    /// </summary>
    public void Refresh(UnityAction<Response> callback)
    {
        StartCoroutine(Post(postRefreshToken, "{\"" + refreshTokenKey + "\":\"" + refreshToken + "\"}", www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            if (response.error.code == ResponseCode.NoError)
            {
                accessToken = response.data.value.accessToken;
                SaveToken();
                callback(response);
            }
        }));
    }
    public Sync SyncObj;
    /// <summary>
    /// Copies gold, level and the five item states into SyncObj and posts the result to the player
    /// sync endpoint. Unlike the other wrappers, the callback also runs with null when the reply
    /// does not parse, and LogInLogOut and OnApplicationPause read null as a failed sync.
    /// </summary>
    public void SyncData(UnityAction<Response> callback) {
        Debug.LogError(GameManager.Instance.MyPlayerProfile.Gold);
        SyncObj.gold = GameManager.Instance.MyPlayerProfile.Gold;
        SyncObj.score = GameManager.Instance.MyPlayerProfile.Level;
        SyncObj.items.cannon_1 = canon1.SyncItem();
        SyncObj.items.cannon_2 = canon2.SyncItem();
        SyncObj.items.cannon_3 = canon3.SyncItem();
        SyncObj.items.cannon_4 = canon4.SyncItem();
        SyncObj.items.cannon_ultimate = ulti.SyncItem();
        string jsonpost = Sync.Serlize(SyncObj);
        if (Debug.isDebugBuild)
            Debug.LogError(jsonpost);
        StartCoroutine(Post(postSyncPlayer, jsonpost, www =>{
            Response response = Response.Deserlize(www.downloadHandler.text);
            callback(response);
        }));
    }
    /// <summary>
    /// Posts an empty JSON object; on NoError both tokens are replaced and saved, and the callback
    /// runs for any reply that parses, success or not.
    /// </summary>
    public void Register(UnityAction<Response> callback)
    {
        StartCoroutine(Post(postRegister , "{}", www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            if (response.error.code == ResponseCode.NoError)
            {
                accessToken = response.data.value.accessToken;
                refreshToken = response.data.value.refreshToken;
                SaveToken();
            }
            callback(response);
        })); 
    }
    /// <summary>
    /// Connect, SyncPlayer, BuyItem, BuyFloos and EditNickname share this shape: the caller builds
    /// the JSON body, and the callback is skipped when the reply does not parse.
    /// </summary>
    public void Connect(string body, UnityAction<Response> callback)
    {
        StartCoroutine(Post(postConnect, body , www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            callback(response);
        }));
    }
    public void SyncPlayer(string body, UnityAction<Response> callback)
    {
        StartCoroutine(Post(postSyncPlayer, body , www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            callback(response);
        }));
    }
    public void BuyItem(string body, UnityAction<Response> callback)
    {
        StartCoroutine(Post(postBuyItem, body , www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            callback(response);
        }));
    }
    public void BuyFloos(string body, UnityAction<Response> callback)
    {
        StartCoroutine(Post(postBuyFloos, body , www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            callback(response);
        }));
    }
    public void EditNickname(string body, UnityAction<Response> callback)
    {
        StartCoroutine(Post(postEditNickname, body , www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            callback(response);
        }));
    }
    /// <summary>
    /// On NoError the server nickname is stored on the label and saved through UpdateName before
    /// the callback runs.
    /// </summary>
    public void GetInfos(UnityAction<Response> callback)
    {
        StartCoroutine(Get(getInfos, www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            if (response.error.code == ResponseCode.NoError)
            {
                Value value = response.data.value;
                UpdateName(value.nickname);
            }
            callback(response);
        }));
    }
    public void GetInfosApp(UnityAction<Response> callback)
    {
        StartCoroutine(Get(getInfosApp, www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            if (response.error.code == ResponseCode.NoError)
            { 
            }
            callback(response);
        }));
    }
    public void GetLeaderBoard(int p_index,int p_size,UnityAction<Response> callback)
    {
        // p_index and p_size are appended as page_index and page_size query parameters by the
        // paged Get overload.
        StartCoroutine(Get(getLeaderboard, p_index,p_size,  www =>
        {
            Response response = Response.Deserlize(www.downloadHandler.text);
            if (response == null)
            {
                return;
            }
            if (response.error.code == ResponseCode.NoError)
            {  
            }
            callback(response);
        }));
    }
    /// <summary>
    /// This paged overload calls back with the failed request after CheckError on transport or HTTP
    /// errors, unlike the overload below.
    /// </summary>
    IEnumerator Get(string requestNode,int page_index,int page_size, UnityAction<UnityWebRequest> callback)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(Uri + version + requestNode + appId+"&page_index="+page_index+"&page_size="+page_size))
        {
            Loading.SetActive(true);
            www.SetRequestHeader(authorization, accessToken);
            www.timeout = timeout;
            yield return www.SendWebRequest();
            Loading.SetActive(false);
            if (Debug.isDebugBuild)
                Debug.LogError(www.responseCode);
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError("isNetworkError || isHttpError ");
                CheckError(www, requestNode);
                callback(www);
            }
            else
            {
                Response response = Response.Deserlize(www.downloadHandler.text);
                // A body that does not parse counts as success here, so wrapper callbacks check
                // for null themselves; a parsed error goes to Check, which may refresh or register
                // before calling back with this same request.
                if (response == null || response.error.code == ResponseCode.NoError)
                {
                    callback(www);
                    Debug.Log("Get! Success " + requestNode);
                }
                else
                {
                    Debug.LogError("Get! fail " + requestNode);
                    Check(callback, www, response);
                }
            }
        }
    }
    /// <summary>
    /// On transport or HTTP errors this overload only runs CheckError; the callback runs on
    /// success, on an unreadable body, or after Check recovers.
    /// </summary>
    IEnumerator Get(string requestNode, UnityAction<UnityWebRequest> callback)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(Uri + version + requestNode + appId))
        {
            Loading.SetActive(true);
            www.SetRequestHeader(authorization, accessToken);
            www.timeout = timeout;
            yield return www.SendWebRequest();
            Loading.SetActive(false);
            if (Debug.isDebugBuild)
                Debug.Log(www.responseCode);
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("isNetworkError || isHttpError ");
                CheckError(www, requestNode);
            }
            else
            {
                Response response = Response.Deserlize(www.downloadHandler.text);
                if (response == null || response.error.code == ResponseCode.NoError)
                {
                    callback(www);
                    if(Debug.isDebugBuild)
                    Debug.Log("Get! Success " + requestNode);
                }
                else
                {
                    if (Debug.isDebugBuild)
                        Debug.Log("Get! fail " + requestNode);
                    Check(callback,www,response);
                }
            }
        }
    }
    /// <summary>
    /// Separates a network failure, reported to failure as NoInternet, from any status other than
    /// 200, which only goes to CheckError; success gets the request without its body being parsed.
    /// </summary>
    IEnumerator Get2(string requestNode, UnityAction<UnityWebRequest> success, UnityAction<ResponseCode> failure)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(Uri + version + requestNode + appId))
        {
            Loading.SetActive(true);
            www.SetRequestHeader(authorization, accessToken);
            www.timeout = timeout;
            yield return www.SendWebRequest();
            Loading.SetActive(false);
            if (Debug.isDebugBuild)
                Debug.Log(www.responseCode);
            if (www.isNetworkError)
            {
                failure(ResponseCode.NoInternet);
            }
            else if (www.responseCode != 200)
            {
                CheckError(www, requestNode);
            }
            else
            {
                success(www);
            }
        }
    }
    IEnumerator Post(string requestNode, string Body, UnityAction<UnityWebRequest> callback)
    {
        // UnityWebRequest.Put is used to upload the string body, and the method is switched to
        // POST on the next lines before sending.
        using (UnityWebRequest www = UnityWebRequest.Put(Uri + version + requestNode + appId, Body)) {
        
            Loading.SetActive(true);
            www.method = UnityWebRequest.kHttpVerbPOST;
            www.SetRequestHeader("Content-Type", "application/json");
            // The header is left out when no token exists, so Register can be sent before any
            // session exists.
            if (!string.IsNullOrEmpty(accessToken))
            {
                www.SetRequestHeader(authorization, accessToken);
            }
            www.timeout = timeout;
            yield return www.SendWebRequest();
            Loading.SetActive(false);
            if (Debug.isDebugBuild)
                Debug.Log(www.responseCode);
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("isNetworkError || isHttpError ");
                CheckError(www, requestNode);
                callback(www);
            }
            else
            {
                Response response = Response.Deserlize(www.downloadHandler.text);
                if (response == null || response.error.code == ResponseCode.NoError)
                {
                    callback(www);

                    if(Debug.isDebugBuild)
                    Debug.Log("************* " + requestNode + " Success *******************");
                }
                else
                {

                    if (Debug.isDebugBuild)
                        Debug.Log("Get! fail " + requestNode);
                    Check(callback,www,response);
                }
            }
        }
    }

    /// <summary>
    /// Parses the failed request's body and does nothing if it does not parse. When CheckInternet
    /// reports no connection, the connection popup is shown whatever the error code. Known Invalid
    /// descriptions map to localized messages, and any other description is appended raw to the
    /// generic invalid-request text.
    /// </summary>
    public void CheckError(UnityWebRequest www,string requestNode)
    {
        Response response = Response.Deserlize(www.downloadHandler.text);
        if (response == null)
        {
            Debug.Log("Api Return Null "+response);
            return;
        }
        Debug.Log(requestNode + " ");
        Debug.Log(response.error);
        if (!CheckInternet.Instance.CheckConnexion()) {
            SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("PleasecheckyourInternetconnection"));
        } 
        else
        {
            switch (response.error.code)
            {
                case ResponseCode.NoInternet:
                    break;
                case ResponseCode.Invalid:
                    if (response.error.description == "already connected")
                    {
                        SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("already connected"));
                    }
                    else if (response.error.description == "nickname taken")
                    {
                        SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("Usernamealreadyused"));
                    }
                    else
                    {

                        SingletonMonoBehaviour<TitleController>.Instance.MessagePopup(LocalizationManager.instance.GetLocalizedValue("invalidrequest") + " " + response.error.description);
                    }

                    break;
                case ResponseCode.NotAuthorized:
                    // The callback does nothing, so the refresh or new registration in Check runs
                    // but the original request is not resent.
                    Check((UnityWebRequest e) => {
                        return;
                    }, www, response);
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Sub-code 401003 refreshes the access token, then calls back with the original request, which
    /// is not sent again. Errors from the registration request are passed straight through, so a
    /// failing registration does not start another one. Any other error discards the stored tokens
    /// and registers a new player before calling back.
    /// </summary>
    private void Check(UnityAction<UnityWebRequest> callback, UnityWebRequest www, Response res)
    {
        Debug.Log("Check  error "+res.error.subCode);
        if (res.error.subCode == 401003)
        {
            Refresh(e => {
                callback(www);
            });
        }
        else if (www.url.Contains(postRegister))
        {
            callback(www);
        }
        else
        {
            // Only the saved copies are deleted; the in-memory tokens stay until Register replaces
            // them on success.
            PlayerPrefs.DeleteKey(accessTokenKey);
            PlayerPrefs.DeleteKey(refreshTokenKey);
            Register(t =>
            {
                callback(www);
            });
        }
    }
    #region Auth
    public void SaveToken()
    {
        PlayerPrefs.SetString(accessTokenKey, accessToken);
        PlayerPrefs.SetString(refreshTokenKey, refreshToken);
        // Writes the prefs to disk at once instead of waiting for a normal exit.
        PlayerPrefs.Save();
    }
    public void LoadToken()
    {
        // Missing keys load as empty strings, which the rest of the class treats as having no
        // session.
        accessToken = PlayerPrefs.GetString(accessTokenKey, "");
        refreshToken = PlayerPrefs.GetString(refreshTokenKey, "");
    }
    #endregion
    /// <summary>
    /// Unity calls this on both pause and resume. An upload happens only when progress is unsynced
    /// and the save has loaded, and synced becomes true only for a parsed NoError reply.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        Debug.LogError("pause");
        if (!synced && SaveManager.Instance.gameLoaded)
        {
            SyncData(sync =>
            {
                synced = sync != null && sync.error.code == ResponseCode.NoError;
            });
        }
    }
}
