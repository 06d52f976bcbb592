/*
 * Finds an order in which a figure of points and lines can be drawn in one stroke.
 * GetOnestrokeSketchRoute uses the count of odd points to reject figures with no one-stroke route
 * and to pick the start point. It then asks GetRouteCount how many points a finished route must
 * hold and hands a one-point route to GetRoute. GetRoute searches depth-first, extending copies of
 * the route one line at a time until a copy reaches that length, or it yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Main.Data;

namespace Main.Common
{
    public class OnestrokeSketchManager
    {
        /// <summary>
        /// ワンストロークスケッチの線の経路を返す
        /// </summary>
        /// <param name="allPoints"></param>
        /// <returns></returns>
        public static List<PointInfo> GetOnestrokeSketchRoute(List<PointInfo> allPoints)
        {
            // Fewer than two points leave no line to draw, so the result is null.
            if (allPoints.Count < 2)
            {
                return null;
            }

            var oddPoints = PointManager.GetOddPoints(allPoints);
            var beginPoint = allPoints[0];
            // With exactly two odd points the stroke must start at one of them; with none it may
            // start anywhere, so the first point is kept; any other count has no one-stroke route
            // and yields null.
            if (oddPoints.Count == 2)
            {
                beginPoint = oddPoints[0];
            }
            else if (oddPoints.Count != 0)
            {
                return null;
            }

            var allLines = PointManager.GetAllLines(allPoints);
            var routeCount = GetRouteCount(allLines);
            var route = new List<PointInfo>();
            route.Add(beginPoint);
            route = GetRoute(allPoints, allLines, routeCount, route);

            return route;
        }

        /// <summary>
        /// ワンストロークスケッチの線の長さ取得
        /// </summary>
        /// <param name="allLines"></param>
        /// <returns></returns>
        public static int GetRouteCount(List<LineInfo> allLines)
        {
            // Starts at 1 for the begin point, then adds one point per pass, and a Twice line is
            // passed twice; three plain lines and one Twice line give 1 + 3 + 2 = 6 points.
            int routeCount = 1;
            foreach (var line in allLines)
            {
                if (line.type == LineInfo.Type.Twice)
                {
                    routeCount += 2;
                }
                else
                {
                    routeCount += 1;
                }
            }

            return routeCount;
        }

        /// <summary>
        /// 経路を再帰で探索
        /// </summary>
        /// <param name="allPoints"></param>
        /// <param name="allLines"></param>
        /// <param name="routeCount"></param>
        /// <param name="route"></param>
        /// <returns></returns>
        static List<PointInfo> GetRoute(List<PointInfo> allPoints, List<LineInfo> allLines, int routeCount, List<PointInfo> route)
        {
            var currentPoint = route[route.Count - 1];
            var nextRouteList = new List<List<PointInfo>>();

            // 現在の点を始点とする線をリストアップし経路を作成
            foreach (var line in currentPoint.lines)
            {
                // A plain line leading straight back to the previous point is skipped, so the
                // search does not undo the step it just made.
                if (line.type != LineInfo.Type.Twice && route.Count >= 2 && line.endPosition == route[route.Count - 2].position)
                {
                    continue;
                }

                // 通過回数取得
                int passCount = 0;
                // Counts earlier passes over this line in either direction by scanning consecutive
                // route pairs; for route A, B, A the line A-B counts 2.
                for (int i = 0; i < route.Count - 1; i++)
                {
                    if (route[i].position == line.beginPosition && route[i + 1].position == line.endPosition)
                    {
                        passCount++;
                    }
                    else if (route[i + 1].position == line.beginPosition && route[i].position == line.endPosition)
                    {
                        passCount++;
                    }
                }

                // 2回線なのに2回以上通過している場合は返し
                if (line.type == LineInfo.Type.Twice && 2 <= passCount)
                {
                    continue;
                }

                // 1回線なのに1回以上通過している場合は返し
                if (line.type != LineInfo.Type.Twice && 1 <= passCount)
                {
                    continue;
                }

                // Each candidate gets its own copy so sibling branches do not share one growing
                // list; the point appended is the first whose position matches the line's end.
                var nextRoute = PointManager.CopyPoints(route);

                foreach (var p in allPoints)
                {
                    if (p.position ==  line.endPosition)
                    {
                        nextRoute.Add(p);
                        break;
                    }
                }
                nextRouteList.Add(nextRoute);
            }

            // 次の経路で探索
            foreach (var list in nextRouteList)
            {
                // A candidate already holding routeCount points has used every pass and is
                // returned; otherwise it is extended recursively, and a null result moves on to
                // the next candidate.
                if (routeCount == list.Count)
                {
                    return list;
                }

                var nextRoute = GetRoute(allPoints, allLines, routeCount, list);
                if (nextRoute == null)
                {
                    continue;
                }

                if (routeCount == nextRoute.Count)
                {
                    return nextRoute;
                }
            }

            // No candidate could be completed, so the caller backtracks to its next option.
            return null;
        }
    }
}
