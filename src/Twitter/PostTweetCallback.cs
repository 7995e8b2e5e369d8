/*
 * Delegate signature that reports only a success flag and no other data.
 */
namespace Twitter{
	public delegate void PostTweetCallback(bool success);
	
}
