/*
 * Stand-in for the SocialConnector plugin (the device's share sheet, not rebuilt): prints what it is given.
 */
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text) => Debug.Log("[SocialConnector] Share " + text);
    }
}
