// Stand-in for the Facebook SDK's AccessToken: the signed-in user of the FB stand-in.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string userId)
        {
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
    }
}
