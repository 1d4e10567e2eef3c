// Stand-in for the product's sign-in exchange with Facebook and Twitter (Ixledor.Library's
// FacebookUpdate and TwitterUpdate), which trades a callback's code or token for an access token
// at those outside servers. Sign-in services are not rebuilt: here the exchange always refuses.
namespace Ixledor.Library
{
    internal static class FacebookUpdate
    {
        public static bool GetAccessToken(string code)
        {
            return false;
        }
    }

    internal static class TwitterUpdate
    {
        public static bool GetAccessToken(string oauthToken, string oauthVerifier)
        {
            return false;
        }
    }
}
