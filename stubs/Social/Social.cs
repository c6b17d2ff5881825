// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a plain sign-in; Authenticate succeeds at once.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // The platform in use before another one (e.g. Play Games) is activated.
    public sealed class LocalSocialPlatform : ISocialPlatform
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        readonly ILocalUser user = new LocalUser();
        public ILocalUser localUser { get { return user; } }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        // Setting null goes back to a fresh local platform.
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new LocalSocialPlatform()); }
            set { active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
