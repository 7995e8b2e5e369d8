// Stand-in for the Twitter sign-in plugin's token responses: types only (the game reads no members), nothing signs in.
namespace Twitter
{
    public class RequestTokenResponse { }

    public class AccessTokenResponse { }
}
