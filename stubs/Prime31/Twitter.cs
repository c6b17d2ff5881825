// Stand-in for Prime31's Twitter plugin (TwitterAndroid, TwitterManager): a plain account whose calls raise, at once, the events the scripts subscribe to.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class TwitterManager
    {
        public static event Action<string> loginSucceededEvent;
        public static event Action<string> loginFailedEvent;
        public static event Action<object> requestDidFinishEvent;
        public static event Action<string> requestDidFailEvent;

        internal static void RaiseLoginSucceeded(string username) { loginSucceededEvent?.Invoke(username); }
        internal static void RaiseRequestFinished(object result) { requestDidFinishEvent?.Invoke(result); }
        internal static void RaiseRequestFailed(string error) { requestDidFailEvent?.Invoke(error); }

        public static void StandInReset() { loginSucceededEvent = null; loginFailedEvent = null; requestDidFinishEvent = null; requestDidFailEvent = null; }
    }

    public static class TwitterAndroid
    {
        // The Twitter account the stand-in signs in as.
        public static string StandInId = "20000000001";
        public static string StandInUsername = "player";
        public static string StandInName = "Player";
        public static string StandInEmail = "player@example.com";

        static bool loggedIn;
        static int nextTweet = 1;

        public static bool isLoggedIn() { return loggedIn; }

        // Logs in at once and raises TwitterManager.loginSucceededEvent with the username.
        public static void showLoginDialog()
        {
            loggedIn = true;
            TwitterManager.RaiseLoginSucceeded(StandInUsername);
        }

        public static string getAccessToken() { return loggedIn ? "standin-twitter-token-" + StandInId : null; }
        public static string getTokenSecret() { return loggedIn ? "standin-twitter-secret-" + StandInId : null; }

        // Answers with the decoded reply, as the plugin does (a Dictionary<string, object>): for
        // "1.1/account/verify_credentials.json" the account (id_str, screen_name, name, and email when
        // include_email is "true"). Other paths, or not logged in, raise requestDidFailEvent.
        public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
        {
            if (!loggedIn) { TwitterManager.RaiseRequestFailed("not logged in to Twitter"); return; }
            if ((path ?? "").TrimStart('/') == "1.1/account/verify_credentials.json")
            {
                var user = new Dictionary<string, object> { ["id_str"] = StandInId, ["screen_name"] = StandInUsername, ["name"] = StandInName };
                string includeEmail;
                if (parameters != null && parameters.TryGetValue("include_email", out includeEmail) && includeEmail == "true" && StandInEmail != null)
                    user["email"] = StandInEmail;
                TwitterManager.RaiseRequestFinished(user);
                return;
            }
            TwitterManager.RaiseRequestFailed("the Twitter stand-in does not answer " + methodType + " " + path);
        }

        // Posts at once: requestDidFinishEvent with the decoded new tweet.
        public static void postStatusUpdate(string status, byte[] image)
        {
            if (!loggedIn) { TwitterManager.RaiseRequestFailed("not logged in to Twitter"); return; }
            var tweet = new Dictionary<string, object> { ["id_str"] = "standin-tweet-" + nextTweet++, ["text"] = status, ["user"] = new Dictionary<string, object> { ["screen_name"] = StandInUsername } };
            TwitterManager.RaiseRequestFinished(tweet);
        }

        public static void StandInReset()
        {
            loggedIn = false; nextTweet = 1;
            StandInId = "20000000001"; StandInUsername = "player"; StandInName = "Player"; StandInEmail = "player@example.com";
        }
    }
}
