/*
 * Resource flow direction, either source or sink, with 0 meaning undefined.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined = 0, Source = 1, Sink = 2
	}
}
