/*
 * Serializable world data built as areas that each hold stages, with queries that scan all stages
 * in area order, then stage order, for a total count or the first stage holding a given line type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Main.Data
{
	[Serializable]
	public class WorldInfo
	{
		public List<AreaInfo> areas;

		public WorldInfo()
		{
			areas = new List<AreaInfo>();
			// Every new world starts with ten default areas.
			for (var i = 0; i < 10; i++)
			{
				areas.Add(new AreaInfo());
			}
		}

		public int GetStageCount()
		{
			var count = 0;

			foreach (var areaInfo in areas)
			{
				count += areaInfo.stages.Count;
			}

			return count;
		}

		public StageInfo FirstStageOfOneWay()
		{
			// Gives null when no stage has a OneWay line.
			return areas.SelectMany(areaInfo => areaInfo.stages)
				.FirstOrDefault(stageInfo => stageInfo.lines.Any(lineInfo => lineInfo.type == LineInfo.Type.OneWay));
		}

		public StageInfo FirstStageOfMulitiLine()
		{
			// Matches the Twice line type and gives null when none is found.
			return areas.SelectMany(areaInfo => areaInfo.stages)
				.FirstOrDefault(stageInfo => stageInfo.lines.Any(lineInfo => lineInfo.type == LineInfo.Type.Twice));
		}
	}
}
