/*
 * Sends GameAnalytics progression events with one to three progression levels and an optional
 * score. Every public overload funnels into CreateEvent and passes null for the unused levels and
 * for a missing score.
 */
using GameAnalyticsSDK.Wrapper;
using UnityEngine;

namespace GameAnalyticsSDK.Events
{
	public static class GA_Progression
	{
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
		{
            CreateEvent(progressionStatus, progression01, null, null, null);
        }

		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
		{
            CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
            CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

		/// <summary>
		/// The int argument makes this a scored event with only the first level set.
		/// </summary>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
		{
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
		{
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }
        
        /// <summary>
        /// Any present score, including zero, selects the scored wrapper call. Unused levels reach
        /// the wrapper as null; for example, the two-level overloads send progression03 as null.
        /// </summary>
        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            if (score.HasValue)
            {
                GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
	}
}
