/*
 * Level display name: one-based number for world 0, else list lookup.
 */
using Main.Data;

internal static class StageHelper
{
	public static string LevelName (int world, int level)
	{
		if (world == 0)
		{
			return string.Format("LEVEL {0}", level + 1);
		}
		return LuminousWorldConstant.LuminousLevelNameList[level];
	}
}
