// Stand-in for Unity's social platform API (UnityEngine.SocialPlatforms and UnityEngine.Social):
// there is no sign-in service, so authentication always answers false and the user stays signed out.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        Texture2D image { get; }
        string userName { get; }
    }

    internal sealed class SignedOutUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: no sign-in service, authentication failed");
            if (callback != null) callback(false);
        }
        public bool authenticated { get { return false; } }
        public Texture2D image { get { return null; } }
        public string userName { get { return ""; } }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.SignedOutUser();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }

        public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI requested (no social service)"); }
    }
}
