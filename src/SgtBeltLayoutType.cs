/// <summary>
/// Picks Grid or Custom layout; Grid is 0, so it is the default.
/// </summary>
public enum SgtBeltLayoutType
{
	Grid,
	Custom
}
