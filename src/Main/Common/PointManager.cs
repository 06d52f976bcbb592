using System.Collections.Generic;
using Main.Data;

namespace Main.Common
{
    public static class PointManager
    {
        public static List<PointInfo> GetOddPoints(List<PointInfo> allPoints)
        {
            return null;
        }

        public static List<LineInfo> GetAllLines(List<PointInfo> allPoints)
        {
            return null;
        }

        public static List<PointInfo> CopyPoints(List<PointInfo> points)
        {
            return null;
        }
    }
}
