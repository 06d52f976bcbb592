/*
 * Passes a feedback type to the haptic plugin after checking device support, then the saved
 * feedback setting.
 */
using Haptic;

/// <summary>
/// 端末が対応していて、設定がONの時だけ振動させる
/// </summary>
public static class HapticFeedback
{
    public static void Generate(FeedBackType type)
    {
        if (HapticPlugin.IsSupported() && ApplicationPersistanceInfo.Instance.FeedbackEnable)
        {
            HapticPlugin.Generate(type);
        }
    }
}
