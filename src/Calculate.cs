using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace FlowMap
{
    /// <summary>
    /// Geometry of the flow map and the drawing settings shared by every window. Directions are
    /// in degrees, 0 east and 90 north; on screen the unit vector of θ is (cos θ, -sin θ).
    /// Traffic keeps right: a road's "in" band lies on side θ+90 of its centre line, its "out"
    /// band on side θ-90.
    /// </summary>
    public class Calculate
    {
        public static FontFamily fontfamily = new FontFamily("微软雅黑");  //字体
        public static double fontsize = 14;  //字体大小
        public static SolidColorBrush fontcolor = (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");  //字体颜色
        public static bool flag = true;  //是否显示表图
        public static double scale = 0.2;  //表图缩放系数
        public static double flowRatio = 1;  //流量系数
        public static double zoomRatio = 1;  //缩放倍数
        public static double moveX = 0;  //X轴平移
        public static double moveY = 0;  //Y轴平移

        //两点间按比例取点
        public Point GetPoint(Point a, Point b, double ratio)
        {
            return new Point(a.X + ratio * (b.X - a.X), a.Y + ratio * (b.Y - a.Y));
        }

        //两直线交点
        public Point GetCrossPoint(Point a1, Point a2, Point b1, Point b2)
        {
            double cross = (a2.X - a1.X) * (b2.Y - b1.Y) - (a2.Y - a1.Y) * (b2.X - b1.X);
            // Parallel lines never meet, so the midpoint of the two inner ends is used.
            if (Math.Abs(cross) < 1e-9)
            {
                return GetPoint(a2, b1, 0.5);
            }
            double t = ((b1.X - a1.X) * (b2.Y - b1.Y) - (b1.Y - a1.Y) * (b2.X - b1.X)) / cross;
            return GetPoint(a1, a2, t);
        }

        //道路长度：画布中心沿道路方向到边界距离的0.8
        public double GetLinkLength(double halfWidth, double halfHeight, int roadDir)
        {
            double angle = roadDir * Math.PI / 180;
            double cos = Math.Abs(Math.Cos(angle));
            double sin = Math.Abs(Math.Sin(angle));
            // The road leaves through the side border when halfWidth / cos is the shorter reach.
            double border = halfWidth * sin < halfHeight * cos ? halfWidth / cos : halfHeight / sin;
            return 0.8 * border;
        }

        //道路中心线外端点
        public List<Point> GetLinkCenterPoint(int iWidth, int iHeight, List<RoadInfo> roadList)
        {
            List<Point> points = new List<Point>();
            Point center = new Point(iWidth / 2.0, iHeight / 2.0);
            foreach (RoadInfo road in roadList)
            {
                points.Add(Shift(center, road.RoadDir, GetLinkLength(iWidth / 2.0, iHeight / 2.0, road.RoadDir)));
            }
            return points;
        }

        //道路中心线内端点（转向起点），距画布中心为道路长度的0.3
        public List<Point> GetLinkTurnCenterPoint(int iWidth, int iHeight, List<RoadInfo> roadList)
        {
            List<Point> points = new List<Point>();
            foreach (Point point in GetLinkCenterPoint(iWidth, iHeight, roadList))
            {
                points.Add(GetPoint(new Point(iWidth / 2.0, iHeight / 2.0), point, 0.3));
            }
            return points;
        }

        //道路中心方向（0-359度）
        public List<int> GetLinkCenterDir(List<RoadInfo> roadList)
        {
            List<int> dirs = new List<int>();
            foreach (RoadInfo road in roadList)
            {
                dirs.Add((road.RoadDir % 360 + 360) % 360);
            }
            return dirs;
        }

        //道路进口（in）或出口（out）总流量
        public int GetLinkFlow(List<RoadInfo> roadList, string dir, string roadId)
        {
            int flow = 0;
            foreach (RoadInfo road in roadList)
            {
                foreach (FlowInfo flowInfo in road.FlowsList[0].FlowList)
                {
                    if ((dir == "in" ? flowInfo.StartId : flowInfo.EndId) == roadId)
                    {
                        flow += flowInfo.FlowValue;
                    }
                }
            }
            return flow;
        }

        //每辆车对应的线宽
        public double GetLinkThickness(List<RoadInfo> roadList, int maxDefineFlow)
        {
            // maxDefineFlow vehicles make a band 100 px wide at flow ratio 1; a larger total
            // shrinks every band so that no band grows wider.
            int maxFlow = maxDefineFlow;
            foreach (RoadInfo road in roadList)
            {
                maxFlow = Math.Max(maxFlow, Math.Max(GetLinkFlow(roadList, "in", road.RoadId), GetLinkFlow(roadList, "out", road.RoadId)));
            }
            return flowRatio * 100 / maxFlow;
        }

        //各点向道路进口侧或出口侧平移相同距离
        public List<Point> GetShiftPoint(List<Point> points, List<RoadInfo> roadList, string dir, double distance)
        {
            List<Point> shiftPoints = new List<Point>();
            for (int k = 0; k < points.Count; k++)
            {
                shiftPoints.Add(Shift(points[k], SideDir(roadList[k].RoadDir, dir), distance));
            }
            return shiftPoints;
        }

        //各点平移到道路进口或出口流量带的中心线
        public List<Point> GetLinkCenterShiftPoint(List<Point> points, List<RoadInfo> roadList, string dir, int maxDefineFlow, int iWidth, int iHeight)
        {
            double thickness = GetLinkThickness(roadList, maxDefineFlow);
            List<Point> shiftPoints = new List<Point>();
            for (int k = 0; k < points.Count; k++)
            {
                double distance = GetLinkFlow(roadList, dir, roadList[k].RoadId) * thickness / 2;
                shiftPoints.Add(Shift(points[k], SideDir(roadList[k].RoadDir, dir), distance));
            }
            return shiftPoints;
        }

        //某一转向在流量带中的中点
        public Point GetLinkTurnPointByFlow(List<Point> points, List<RoadInfo> roadList, string dir, string startId, string endId, int turnShow, double thickness)
        {
            string bandId = dir == "in" ? startId : endId;
            RoadInfo bandRoad = roadList.Find(road => road.RoadId == bandId);
            // The band is split into one strip per movement, laid from the centre line outward
            // in TurnShow order: 0 U-turn, 1 left, 2 straight, 3 right.
            int total = 0, before = 0, own = 0;
            foreach (RoadInfo road in roadList)
            {
                foreach (FlowInfo flowInfo in road.FlowsList[0].FlowList)
                {
                    if ((dir == "in" ? flowInfo.StartId : flowInfo.EndId) != bandId) continue;
                    total += flowInfo.FlowValue;
                    if (flowInfo.TurnShow < turnShow) before += flowInfo.FlowValue;
                    if (flowInfo.StartId == startId && flowInfo.EndId == endId) own = flowInfo.FlowValue;
                }
            }
            return Shift(points[0], SideDir(bandRoad.RoadDir, dir), (before + own / 2.0 - total / 2.0) * thickness);
        }

        //直行终点道路的序号，无直行时为-1
        public int GetStraightPointID(int i, List<RoadInfo> roadList)
        {
            foreach (FlowInfo flowInfo in roadList[i].FlowsList[0].FlowList)
            {
                if (flowInfo.TurnShow == 2)
                {
                    return roadList.FindIndex(road => road.RoadId == flowInfo.EndId);
                }
            }
            return -1;
        }

        //进口侧为道路方向+90度，出口侧为-90度
        private int SideDir(int roadDir, string dir)
        {
            return dir == "in" ? roadDir + 90 : roadDir - 90;
        }

        //沿方向平移
        private Point Shift(Point point, int dir, double distance)
        {
            double angle = dir * Math.PI / 180;
            return new Point(point.X + distance * Math.Cos(angle), point.Y - distance * Math.Sin(angle));
        }
    }
}
