/*
 * Fixed data for eight named levels. The list order matches the LuminousLevel enum, so an enum
 * value cast to int indexes its name, and MaxOfLevel is the last index.
 */
using System.Collections.Generic;
public static class LuminousWorldConstant
{
	public static readonly int CountOfLevels = 8;
	public static readonly int MaxOfLevel = 7;
	public static readonly List<string> LuminousLevelNameList = new List<string>(){
		"SIRIUS",
		"CANOPUS",
		"ARCTURUS",
		"VEGA",
		"CAPELLA",
		"RIGEL",
		"MIMOSA",
		"SPICA",
	};
	public enum LuminousLevel
	{
		SIRIUS,
		CANOPUS,
		ARCTURUS,
		VEGA,
		CAPELLA,
		RIGEL,
		MIMOSA,
		SPICA
	}
}
