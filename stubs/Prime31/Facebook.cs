// Stand-in for Prime31's Facebook plugin (FacebookAndroid, FacebookManager, Facebook): a plain account whose calls raise, at once, the events the scripts subscribe to.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class P31Error
    {
        public string message;
        public override string ToString() { return message; }
    }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> loginFailedEvent;
        public static event Action<string> shareDialogSucceededEvent;
        public static event Action<P31Error> shareDialogFailedEvent;

        internal static void RaiseSessionOpened() { sessionOpenedEvent?.Invoke(); }
        internal static void RaiseShareSucceeded(string postId) { shareDialogSucceededEvent?.Invoke(postId); }

        public static void StandInReset() { sessionOpenedEvent = null; loginFailedEvent = null; shareDialogSucceededEvent = null; shareDialogFailedEvent = null; }
    }

    public static class FacebookAndroid
    {
        // The Facebook account the stand-in signs in as; a test may change it (e.g. no email) before logging in.
        public static string StandInId = "100000000000001";
        public static string StandInName = "Player";
        public static string StandInEmail = "player@example.com";

        static bool sessionValid;
        static int nextPost = 1;

        public static bool isSessionValid() { return sessionValid; }

        // Logs in at once and raises FacebookManager.sessionOpenedEvent.
        public static void loginWithReadPermissions(string[] permissions)
        {
            sessionValid = true;
            FacebookManager.RaiseSessionOpened();
        }

        public static void logout() { sessionValid = false; }

        public static string getAccessToken() { return sessionValid ? "standin-facebook-token-" + StandInId : null; }

        // The dialog is completed at once: shareDialogSucceededEvent with a made-up post id.
        public static void showFacebookShareDialog(FacebookShareContent content)
        {
            FacebookManager.RaiseShareSucceeded(NewPostId());
        }

        // Reported through the share dialog's events, as the scripts expect.
        public static void showAppInviteDialog(string appLinkUrl, string previewImageUrl)
        {
            FacebookManager.RaiseShareSucceeded(NewPostId());
        }

        internal static string NewPostId() { return StandInId + "_" + nextPost++; }

        public static void StandInReset()
        {
            sessionValid = false; nextPost = 1;
            StandInId = "100000000000001"; StandInName = "Player"; StandInEmail = "player@example.com";
        }
    }

    public class FacebookShareContent
    {
        public string contentURL;
        public string title;
        public string imageURL;
        public string description;
    }

    // The fields of a "me" answer, filled by Json.decodeObject.
    public class FacebookMeResult
    {
        public string id;
        public string name;
        public string email;
    }

    public class Facebook
    {
        static readonly Facebook _instance = new Facebook();
        public static Facebook instance { get { return _instance; } }
        Facebook() { }

        // A "me" request (e.g. "me?fields=id,name,email") is answered with a Dictionary<string, object> of
        // the stand-in account's id, name and email (absent fields left out); other paths, or no session, give an error.
        public void graphRequest(string graphPath, Action<string, object> completionHandler)
        {
            if (!FacebookAndroid.isSessionValid()) { completionHandler?.Invoke("no active Facebook session", null); return; }
            string path = (graphPath ?? "").TrimStart('/');
            if (path == "me" || path.StartsWith("me?"))
            {
                var me = new Dictionary<string, object>();
                if (FacebookAndroid.StandInId != null) me["id"] = FacebookAndroid.StandInId;
                if (FacebookAndroid.StandInName != null) me["name"] = FacebookAndroid.StandInName;
                if (FacebookAndroid.StandInEmail != null) me["email"] = FacebookAndroid.StandInEmail;
                completionHandler?.Invoke(null, me);
                return;
            }
            completionHandler?.Invoke("the Facebook stand-in answers only \"me\" requests: " + graphPath, null);
        }

        // Posts at once: answered with { "id": made-up post id }.
        public void postImage(byte[] image, string caption, Action<string, object> completionHandler)
        {
            if (!FacebookAndroid.isSessionValid()) { completionHandler?.Invoke("no active Facebook session", null); return; }
            completionHandler?.Invoke(null, new Dictionary<string, object> { { "id", FacebookAndroid.NewPostId() } });
        }
    }
}
