/*
 * Stand-in for the Haptic plugin (the device's taptic engine, not rebuilt): it says it is supported
 * and prints each feedback.
 */
using UnityEngine;

namespace Haptic
{
    public enum FeedBackType
    {
        SelectionChange,
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        NortificationSuccess,
        NortificationWarning,
        NortificationError,
    }

    public static class HapticPlugin
    {
        public static bool IsSupported() => true;

        public static void Generate(FeedBackType type) => Debug.Log("[Haptic] " + type);
    }
}
