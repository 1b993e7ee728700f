// Stand-in for the Facebook SDK's FB facade (no Facebook here): a plain sign-in service. The user is the one named
// by the setting FB_USER_ID (name FB_USER_NAME); with no such setting a sign-in answers cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// This stub calls onInitComplete at once and ignores the other arguments, while the SDK
        /// initializes asynchronously and calls back later.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // There is no login dialog here: the user comes from FB_USER_ID, and permissions are
            // ignored.
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(userId) ? null : new AccessToken(userId);
            FacebookResult result = new FacebookResult();
            result.Cancelled = AccessToken.CurrentAccessToken == null;
            result.AccessToken = AccessToken.CurrentAccessToken;
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FacebookResult result = new FacebookResult();
            // Only /me? queries made while signed in get data, namely id and first_name; no Graph
            // request is sent.
            if (query.StartsWith("/me?") && IsLoggedIn)
            {
                result.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId;
                result.ResultDictionary["first_name"] = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? string.Empty;
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            API(query, method, callback, (IDictionary<string, string>)null);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new FacebookResult());
            }
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new FacebookResult());
            }
        }

        public sealed class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null)
                {
                    callback(new FacebookResult());
                }
            }
        }
    }
}
