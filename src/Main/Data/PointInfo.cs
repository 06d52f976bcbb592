/*
 * Holds one cell vertex: its position and the lines that start from it. It can add a line without
 * duplicates, count lines with a Twice line counting double, and find a line that is not Closed by
 * its end point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Main.Data
{
    /// <summary>
    ///     セルの頂点１個の情報を格納
    /// </summary>
    [Serializable]
    public class PointInfo
    {
        public int no;
        public Vector2 position;
        public List<LineInfo> lines;

        public PointInfo(Vector2 _position)
        {
            position = _position;
            lines = new List<LineInfo>();
        }

        /// <summary>
        /// Ignores the call if a line from this point to the same end already exists, whatever that
        /// line's type; Unity's Vector2 == compares approximately, so nearly equal ends also match.
        /// </summary>
        public void AddLine(LineInfo.Type type, Vector2 endPosition)
        {
            foreach (LineInfo line in lines)
            {
                if (line.beginPosition == position && line.endPosition == endPosition) return;
            }

            lines.Add(new LineInfo(type, position, endPosition));
        }

        public int GetLineCount()
        {
            int lineCount = 0;
            // Twice lines count as two, so one Twice line plus one other line gives 3.
            foreach (LineInfo line in lines)
            {
                if (line.type == LineInfo.Type.Twice)
                    lineCount += 2;
                else
                    lineCount++;
            }

            return lineCount;
        }

        public LineInfo GetLine(Vector2 endPosition)
        {
            foreach (LineInfo line in lines)
            {
                if (line.type == LineInfo.Type.Closed) continue; // 閉じた線の場合はスキップ
                if (line.endPosition == endPosition) return line;
            }

            return null;
        }

        public override string ToString()
        {
            return $"No: {no}, Position: {position}";
        }
    }
}
