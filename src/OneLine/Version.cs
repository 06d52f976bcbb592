/*
 * Holds the app's bundle version string and Android version code.
 */
using UnityEngine;

namespace OneLine 
{
	public static class Version
	{
		public static readonly string BundleVersion = "1.8.0";
		public static readonly int AndroidVersionCode = 63;
	}
}
