/*
 * Works on points whose lines lists hold their connections. It finds points with an odd line
 * count, collects the distinct segments across all points, and copies the point list.
 */
using System.Collections.Generic;
using System.Linq;
using Main.Data;

namespace Main.Common
{
    public static class PointManager
    {
        /// <summary>
        /// 線の数が奇数の点
        /// </summary>
        public static List<PointInfo> GetOddPoints(List<PointInfo> allPoints)
        {
            return allPoints.Where(point => point.GetLineCount() % 2 == 1).ToList();
        }

        /// <summary>
        /// 図形の線（両方向の線は1本にまとめる）
        /// </summary>
        public static List<LineInfo> GetAllLines(List<PointInfo> allPoints)
        {
            var allLines = new List<LineInfo>();
            foreach (var line in allPoints.SelectMany(point => point.lines))
            {
                // A two-way line is stored at both ends, so A to B and B to A are kept once. The
                // first one seen is kept, found by a pairwise scan over the lines already kept.
                if (!allLines.Any(l => l.SegmentEqual(line)))
                {
                    allLines.Add(line);
                }
            }
            return allLines;
        }

        public static List<PointInfo> CopyPoints(List<PointInfo> points)
        {
            // Returns a new list holding the same elements, so adding to it or removing from it
            // leaves the source list alone.
            return new List<PointInfo>(points);
        }
    }
}
