/*
 * Stand-in for the IronSource plugin (an ad service, not rebuilt): prints the app's pause and resume.
 */
using UnityEngine;

public static class IronSourcePlugin
{
    public static void OnPause() => Debug.Log("[IronSource] OnPause");

    public static void OnResume() => Debug.Log("[IronSource] OnResume");
}
