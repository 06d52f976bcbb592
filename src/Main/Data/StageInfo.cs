/*
 * Serializable stage record holding area and stage numbers with point, line and hint lists; the
 * parameterless constructor starts all lists empty, the other keeps the given lists as passed.
 */
using System;
using System.Collections.Generic;

namespace Main.Data
{
	[Serializable]
	public class StageInfo
	{
		public int areaNumber;
		public int stageNumber;
		public List<PointInfo> points;
		public List<LineInfo> lines;
		public List<PointInfo> hint;

		public StageInfo()
		{
			points = new List<PointInfo>();
			lines = new List<LineInfo>();
			hint = new List<PointInfo>();
		}

		public StageInfo(int _areaNumber, int _stageNumber, List<PointInfo> _points, List<LineInfo> _lines,
			List<PointInfo> _hint)
		{
			areaNumber = _areaNumber;
			stageNumber = _stageNumber;
			points = _points;
			lines = _lines;
			hint = _hint;
		}

		/// <summary>
		/// Counts strokes rather than lines: a Twice line adds 2 and any other adds 1, so one Twice
		/// line plus two others gives 4.
		/// </summary>
		public int GetLineCount()
		{
			var count = 0;

			foreach (var line in lines)
			{
				if (line.type == LineInfo.Type.Twice)
				{
					count += 2;
				}
				else
				{
					count++;
				}
			}

			return count;
		}

		public override string ToString()
		{
			return string.Format("AreaNumber: {0}, StageNumber: {1}, Points: {2}, Lines: {3}, Hint: {4}",
				areaNumber, stageNumber, points, lines, hint);
		}
	}
}
