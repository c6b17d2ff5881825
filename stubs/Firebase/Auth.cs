// Stand-in for Firebase Auth (sign-in service): accounts in memory, or in a file of a folder the host names; every task is already complete when returned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public enum AuthError { InvalidCredential = 5, EmailAlreadyInUse = 8, InvalidEmail = 11, WrongPassword = 12, UserNotFound = 14, WeakPassword = 23, MissingPassword = 37, NetworkRequestFailed = 38 }

    public sealed class UserProfile
    {
        public string DisplayName { get; set; }
        public Uri PhotoUrl { get; set; }
    }

    public sealed class FirebaseUser
    {
        internal FirebaseUser(FirebaseAuth auth, string userId, string email, string providerId) { this.auth = auth; UserId = userId; Email = email; ProviderId = providerId; }

        readonly FirebaseAuth auth;
        public string UserId { get; private set; }
        public string Email { get; internal set; }
        public string DisplayName { get; internal set; }
        public Uri PhotoUrl { get; internal set; }
        public string ProviderId { get; private set; }

        // A null field in the profile leaves that field as it was.
        public Task UpdateUserProfileAsync(UserProfile profile)
        {
            if (profile == null) return Task.FromException(new FirebaseException(0, "The profile must not be null."));
            if (profile.DisplayName != null) DisplayName = profile.DisplayName;
            if (profile.PhotoUrl != null) PhotoUrl = profile.PhotoUrl;
            auth.Store();
            return Task.CompletedTask;
        }
    }

    public sealed class Credential
    {
        internal Credential(string provider, string token, string secret) { Provider = provider; Token = token; Secret = secret; }
        public string Provider { get; private set; }
        internal string Token { get; private set; }
        internal string Secret { get; private set; }
        public bool IsValid() { return !string.IsNullOrEmpty(Token); }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) { return new Credential("google.com", idToken ?? accessToken, null); }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) { return new Credential("facebook.com", accessToken, null); }
    }

    public static class TwitterAuthProvider
    {
        /// <summary>
        /// The secret is kept but never checked or used to tell accounts apart; only the token
        /// names the account, while the real service verifies the token and secret as a pair.
        /// </summary>
        public static Credential GetCredential(string token, string secret) { return new Credential("twitter.com", token, secret); }
    }

    public sealed class FirebaseAuth
    {
        // Error texts of the real service; the scripts tell failures apart by parts of them
        // ("no user record", "password is invalid").
        public const string UserNotFoundMessage = "There is no user record corresponding to this identifier. The user may have been deleted.";
        public const string WrongPasswordMessage = "The password is invalid or the user does not have a password.";
        public const string EmailInUseMessage = "The email address is already in use by another account.";
        public const string InvalidEmailMessage = "The email address is badly formatted.";
        public const string WeakPasswordMessage = "The given password is invalid. [ Password should be at least 6 characters ]";
        public const string InvalidCredentialMessage = "The supplied auth credential is malformed or has expired.";
        public const string NetworkMessage = "A network error (such as timeout, interrupted connection or unreachable host) has occurred.";

        static FirebaseAuth instance = new FirebaseAuth();
        public static FirebaseAuth DefaultInstance { get { return instance; } }

        // A fresh service: no accounts, nobody signed in, kept in memory.
        public static void StandInReset() { instance = new FirebaseAuth(); }

        // The accounts are kept in accounts.json in the folder: read now, written on each change.
        public static void StandInFolder(string folder)
        {
            instance.file = Path.Combine(folder, "accounts.json");
            if (!File.Exists(instance.file)) return;
            JsonNode saved = JsonNode.Parse(File.ReadAllText(instance.file));
            instance.nextId = (int)saved["nextId"];
            foreach (JsonNode a in saved["accounts"].AsArray())
            {
                var user = new FirebaseUser(instance, (string)a["id"], (string)a["email"], (string)a["provider"]) { DisplayName = (string)a["name"] };
                if (a["photo"] != null) user.PhotoUrl = new Uri((string)a["photo"]);
                if (a["key"] != null) instance.providerAccounts[(string)a["key"]] = user;
                else instance.emailAccounts[user.Email.ToLowerInvariant()] = new Account { User = user, Password = (string)a["password"] };
            }
        }

        internal void Store()
        {
            if (file == null) return;
            var accounts = new JsonArray();
            foreach (var a in emailAccounts.Values) accounts.Add(Saved(a.User, "password", a.Password));
            foreach (var p in providerAccounts) accounts.Add(Saved(p.Value, "key", p.Key));
            File.WriteAllText(file, new JsonObject { ["nextId"] = nextId, ["accounts"] = accounts }.ToJsonString());
        }

        static JsonObject Saved(FirebaseUser user, string name, string value)
        {
            return new JsonObject { ["id"] = user.UserId, ["email"] = user.Email, ["provider"] = user.ProviderId, ["name"] = user.DisplayName, ["photo"] = user.PhotoUrl?.ToString(), [name] = value };
        }

        sealed class Account { public FirebaseUser User; public string Password; }

        readonly Dictionary<string, Account> emailAccounts = new Dictionary<string, Account>();       // lower-cased email -> account
        readonly Dictionary<string, FirebaseUser> providerAccounts = new Dictionary<string, FirebaseUser>(); // "provider token" -> user
        int nextId = 1;
        string file;   // null = in memory

        /// <summary>
        /// This is never written to accounts.json, so a run that reads a folder starts signed out,
        /// whereas the real SDK restores the last signed-in user when the app starts again.
        /// </summary>
        public FirebaseUser CurrentUser { get; private set; }
        // Set by a test's own call: the service can't be reached, so creating and signing in fail.
        public bool StandInOffline;
        public event EventHandler StateChanged;

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            if (StandInOffline) return Fail(AuthError.NetworkRequestFailed, NetworkMessage);
            if (!LooksLikeEmail(email)) return Fail(AuthError.InvalidEmail, InvalidEmailMessage);
            if (string.IsNullOrEmpty(password)) return Fail(AuthError.MissingPassword, "An internal error has occurred. [ MISSING_PASSWORD ]");
            if (password.Length < 6) return Fail(AuthError.WeakPassword, WeakPasswordMessage);
            string key = email.Trim().ToLowerInvariant();
            if (emailAccounts.ContainsKey(key)) return Fail(AuthError.EmailAlreadyInUse, EmailInUseMessage);
            var user = new FirebaseUser(this, NewId(), email.Trim(), "password");
            emailAccounts[key] = new Account { User = user, Password = password };
            Store();
            return SignedIn(user);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (StandInOffline) return Fail(AuthError.NetworkRequestFailed, NetworkMessage);
            if (!LooksLikeEmail(email)) return Fail(AuthError.InvalidEmail, InvalidEmailMessage);
            Account account;
            if (!emailAccounts.TryGetValue(email.Trim().ToLowerInvariant(), out account)) return Fail(AuthError.UserNotFound, UserNotFoundMessage);
            if (account.Password != password) return Fail(AuthError.WrongPassword, WrongPasswordMessage);
            return SignedIn(account.User);
        }

        // "password" for an email account; no providers for an unknown email.
        public Task<IEnumerable<string>> FetchProvidersForEmailAsync(string email)
        {
            if (!LooksLikeEmail(email)) return Task.FromException<IEnumerable<string>>(new FirebaseException((int)AuthError.InvalidEmail, InvalidEmailMessage));
            var providers = new List<string>();
            if (emailAccounts.ContainsKey(email.Trim().ToLowerInvariant())) providers.Add("password");
            return Task.FromResult<IEnumerable<string>>(providers);
        }

        // The first sign-in with a provider's credential creates the account (no email, no name).
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (StandInOffline) return Fail(AuthError.NetworkRequestFailed, NetworkMessage);
            if (credential == null || !credential.IsValid()) return Fail(AuthError.InvalidCredential, InvalidCredentialMessage);
            // Accounts are keyed by the provider name and the exact token text, so a new token for
            // the same person gives a new account here; the real service verifies the token and
            // maps it to the provider's own user id.
            string key = credential.Provider + " " + credential.Token;
            FirebaseUser user;
            if (!providerAccounts.TryGetValue(key, out user))
            {
                // A provider account here has no email, name or photo; the real service fills
                // these from the provider's profile where the provider gives them.
                user = new FirebaseUser(this, NewId(), null, credential.Provider);
                providerAccounts[key] = user;
                Store();
            }
            return SignedIn(user);
        }

        public void SignOut()
        {
            if (CurrentUser == null) return;
            CurrentUser = null;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        Task<FirebaseUser> SignedIn(FirebaseUser user)
        {
            bool changed = CurrentUser != user;
            CurrentUser = user;
            if (changed) StateChanged?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(user);
        }

        static Task<FirebaseUser> Fail(AuthError error, string message) { return Task.FromException<FirebaseUser>(new FirebaseException((int)error, message)); }

        static bool LooksLikeEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) return false;
            string e = email.Trim();
            int at = e.IndexOf('@');
            return at > 0 && at == e.LastIndexOf('@') && e.IndexOf('.', at) > at + 1 && !e.EndsWith(".") && !e.Contains(" ");
        }

        /// <summary>
        /// Ids count up from nextId, so the third account made gets standin-user-0003; the real
        /// service hands out random ids.
        /// </summary>
        string NewId() { return "standin-user-" + (nextId++).ToString("D4"); }
    }
}
