/*
 * Delegate signature that pairs a success flag with an AccessTokenResponse.
 */
using Twitter;

namespace Twitter{
	public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);

}
