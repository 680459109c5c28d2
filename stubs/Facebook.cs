// Stand-in for the Facebook sign-in service: it signs in the user that the host sets up in FB.User
// and answers /me fields from it; with no user set up, a login is cancelled.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public IEnumerable<string> Permissions;
    }

    public static class FB
    {
        public static Dictionary<string, object> User;
        public static bool IsInitialized, IsLoggedIn;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>
        /// Does nothing here, unlike the Facebook SDK, where it logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = User != null;
            AccessToken.CurrentAccessToken = IsLoggedIn ? new AccessToken { Permissions = permissions.ToList() } : null;
            callback(new Result { Cancelled = !IsLoggedIn });
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// The HTTP method and form data are ignored, and the fields after fields= are read from
        /// User. The Facebook SDK instead sends the request to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            string[] fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split(',') : new string[0];
            string missing = fields.FirstOrDefault(f => User == null || !User.ContainsKey(f));
            if (!IsLoggedIn || missing != null)
                callback(new Result { Error = IsLoggedIn ? "unknown field " + missing : "not logged in" });
            else
                callback(new Result { ResultDictionary = fields.ToDictionary(f => f, f => User[f]) });
        }
    }
}
