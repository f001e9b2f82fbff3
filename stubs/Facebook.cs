// Stand-in for the Facebook SDK, with no sign-in service behind it. A login or a share opens a
// dialog that hides the game until the user answers it with Answer: a first name to log in, any
// text to confirm a share, or null to cancel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity {
    public enum HttpMethod { GET }
    public delegate void FacebookDelegate<T>(T result);

    public interface IResult {
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IShareResult {
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken;
        public string UserId;
        public IEnumerable<string> Permissions;
    }

    public static class FB {
        public static bool IsInitialized, IsLoggedIn;
        // The last confirmed share.
        public static string shared;
        static string firstName;
        static Action<bool> onHideUnity;
        static Action<string> dialog;

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("facebook: app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Open(answer =>
            {
                if (answer != null)
                {
                    IsLoggedIn = true;
                    firstName = answer;
                    AccessToken.CurrentAccessToken = new AccessToken
                    {
                        UserId = answer.Aggregate(1000L, (id, c) => id * 31 % 1000000007 + c).ToString(),
                        Permissions = permissions.ToList()
                    };
                }
                callback(new Result { ResultDictionary = new Dictionary<string, object>() });
            });
        }

        // Only the query for the signed-in user's first name is answered.
        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
        {
            callback(new Result { ResultDictionary = new Dictionary<string, object> { { "first_name", firstName } } });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Open(answer =>
            {
                if (answer != null)
                {
                    shared = contentTitle + " | " + contentDescription + " | " + contentURL;
                    Console.WriteLine("facebook: shared " + shared);
                }
                callback(new Result { ResultDictionary = new Dictionary<string, object>() });
            });
        }

        static void Open(Action<string> answered)
        {
            dialog = answered;
            onHideUnity(false);
        }

        // Answers the open dialog, if any, and shows the game again.
        public static void Answer(string answer)
        {
            var answered = dialog;
            if (answered == null)
            {
                return;
            }
            dialog = null;
            onHideUnity(true);
            answered(answer);
        }
    }
}
