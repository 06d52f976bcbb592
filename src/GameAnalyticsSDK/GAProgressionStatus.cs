/*
 * Progression status of Start, Complete or Fail, with 0 meaning undefined.
 */
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Undefined = 0,
		Start = 1,
		Complete = 2,
		Fail = 3
	}
}
