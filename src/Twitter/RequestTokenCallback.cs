/*
 * Delegate signature that pairs a success flag with a RequestTokenResponse.
 */
using Twitter;
namespace Twitter{
	public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);



}
