/*
 * Gender values with 0 meaning undefined; the male and female names are lowercase.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Undefined = 0, male = 1, female = 2
	}
}
