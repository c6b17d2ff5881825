// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a plain sign-in; Activate makes it Social.Active.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public bool IsRequestingEmail { get; private set; }
        public bool IsRequestingIdToken { get; private set; }

        public class Builder
        {
            bool email, idToken;
            public Builder RequestEmail() { email = true; return this; }
            public Builder RequestIdToken() { idToken = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { IsRequestingEmail = email, IsRequestingIdToken = idToken }; }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    // The signed-in player. The account it stands for can be set before signing in (StandIn* fields).
    public class PlayGamesLocalUser : ILocalUser
    {
        public static string StandInId = "g0000000001";
        public static string StandInEmail = "player@example.com";

        readonly PlayGamesPlatform platform;
        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public bool authenticated { get; private set; }
        // Given only when the configuration asked for it.
        public string Email { get { return authenticated && platform.Configuration.IsRequestingEmail ? StandInEmail : null; } }

        public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
    }

    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesLocalUser user;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration) { Configuration = configuration; user = new PlayGamesLocalUser(this); }

        internal PlayGamesClientConfiguration Configuration { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(configuration); }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration)); } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        // A made-up token for the signed-in player when the configuration asked for one; otherwise null.
        public string GetIdToken() { return user.authenticated && Configuration.IsRequestingIdToken ? "standin-gpg-id-token-" + PlayGamesLocalUser.StandInId : null; }
        // The stand-in player has no picture.
        public string GetUserImageUrl() { return user.authenticated ? string.Empty : null; }

        // Forgets the instance and goes back to Unity's local platform.
        public static void StandInReset() { instance = null; Social.Active = null; }
    }
}
