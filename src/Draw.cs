/*
 * Builds the WPF shapes for a junction flow map from a list of roads and their turning flows.
 * DrawLinkTurn goes through every pair of entry road and exit road and finds each flow between
 * them. For each flow, DrawTurn makes a line–curve–line path whose stroke width grows with the
 * flow value, and DrawTriangle adds an arrowhead on the straight-ahead exit. DrawText makes
 * rotated road-name labels, and DrawFlowTable makes one rotated table per road that lists its
 * non-zero flows. The geometry comes from Calculate, whose point lists are indexed by each road's
 * position in roadList, and the styling comes from static fields on Calculate and GraphManager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace FlowMap
{
    /// <summary>
    /// Holds no state: each call creates its own Calculate and returns new elements, which are
    /// positioned with Canvas.Left and Canvas.Top for the caller to add to a Canvas.
    /// </summary>
    class Draw
    {
        //绘制单条转向
        public Path DrawTurn(Point startPoint, Point startTurnPoint, Point endTurnPoint, Point endPoint, Point startTurnCenterPoint, Point endTurnCenterPoint, int roadDir1, int roadDir2, Brush brush, double thickness,double iWidth, double iHeight)
        {
            // The figure is a straight line from startPoint to startTurnPoint, then a quadratic
            // Bezier to endTurnPoint, then a straight line to endPoint. The three branches below
            // only decide the turn points and the Bezier control point.
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = startPoint;
            LineSegment aLine = new LineSegment();
            LineSegment bLine = new LineSegment();
            QuadraticBezierSegment aBezierCurve = new QuadraticBezierSegment();
            Calculate calculate = new Calculate();
            // The default control point is the midpoint of the two turn points, e.g. (100,50) and
            // (140,90) give (120,70). It is taken before any turn point is moved, so the U-turn
            // branch still bends around the unmoved midpoint.
            Point controlPoint = new Point((startTurnPoint.X + endTurnPoint.X) / 2, (startTurnPoint.Y + endTurnPoint.Y) / 2);
            if (startTurnCenterPoint == endTurnCenterPoint)  //掉头
            {
                // Both turn centres are equal here, and both turn points are replaced through
                // GetPoint: factor 0.3 on the entry side and 0.5 on the exit side.
                startTurnPoint = calculate.GetPoint(startTurnPoint, startPoint, 0.3);
                endTurnPoint = calculate.GetPoint(endTurnPoint, endPoint, 0.5);
                aLine.Point = startTurnPoint;
                aLine.IsSmoothJoin = true;
                aBezierCurve.Point1 = controlPoint;
                aBezierCurve.Point2 = endTurnPoint;
                aBezierCurve.IsSmoothJoin = true;
            }
            else if (Math.Abs(roadDir1 - roadDir2) == 180)  //相向车流直行
            {
                // Only a direction difference of exactly 180 reaches this branch. It keeps the
                // computed turn points and the midpoint control point.
                aLine.Point = startTurnPoint;
                aLine.IsSmoothJoin = true;
                aBezierCurve.Point1 = controlPoint;
                aBezierCurve.Point2 = endTurnPoint;
                aBezierCurve.IsSmoothJoin = true;
            }
            else
            {
                // A difference of 90 or less, or 270 or more, means the two directions are within
                // 90 degrees of each other across the 0/360 seam; e.g. 10 and 350 give 340, which
                // passes. Only these pairs may have their turn points pulled in.
                if (Math.Abs(roadDir1 - roadDir2) <= 90 || Math.Abs(roadDir1 - roadDir2) >= 270)
                {
                    // The threshold for turn points that sit too close in Y or in X is a quarter
                    // of what GetLinkLength returns for half the canvas size along the exit
                    // direction.
                    double adjoinLinkDistance = 0.25 * calculate.GetLinkLength(iWidth / 2, iHeight / 2, roadDir2);
                    if (Math.Abs(startTurnPoint.Y - endTurnPoint.Y) < adjoinLinkDistance)
                    {
                        // For an entry direction from 180 to 270 with a larger exit direction,
                        // only the exit turn point is replaced. Otherwise both are replaced, with
                        // 0.5 on the exit side and 0.3 on the entry side. The Y test runs first,
                        // so a pair that is close in both axes takes this branch.
                        if (roadDir1 >= 180 && roadDir1 <= 270 && (roadDir2 - roadDir1) > 0)
                        {
                            endTurnPoint = calculate.GetPoint(endTurnPoint, endPoint, 0.5);
                        }
                        else
                        {
                            endTurnPoint = calculate.GetPoint(endTurnPoint, endPoint, 0.5);
                            startTurnPoint = calculate.GetPoint(startTurnPoint, startPoint, 0.3);
                        }
                    }
                    else if (Math.Abs(startTurnPoint.X - endTurnPoint.X) < adjoinLinkDistance)
                    {
                        // This follows the same rule for points close in X, except that the single
                        // replaced point is the entry turn point, at factor 0.5.
                        if (roadDir1 >= 180 && roadDir1 <= 270 && (roadDir2 - roadDir1) > 0)
                        {
                            startTurnPoint = calculate.GetPoint(startTurnPoint, startPoint, 0.5);
                        }
                        else
                        {
                            endTurnPoint = calculate.GetPoint(endTurnPoint, endPoint, 0.5);
                            startTurnPoint = calculate.GetPoint(startTurnPoint, startPoint, 0.3);
                        }
                    }
                }
                aLine.Point = startTurnPoint;
                aLine.IsSmoothJoin = true;
                
                // The control point comes from GetCrossPoint of startPoint, startTurnPoint,
                // endTurnPoint and endPoint, using the turn points after any replacement above.
                aBezierCurve.Point1 = calculate.GetCrossPoint(startPoint, startTurnPoint, endTurnPoint, endPoint);
                aBezierCurve.Point2 = endTurnPoint;
                aBezierCurve.IsSmoothJoin = true;
            }
            // With IsSmoothJoin set on all three segments, the joins between line, curve and line
            // are not stroked as corners.
            bLine.Point = endPoint;
            bLine.IsSmoothJoin = true;
            pathFigure.Segments.Add(aLine);
            pathFigure.Segments.Add(aBezierCurve);
            pathFigure.Segments.Add(bLine);
            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);
            // Stroke brush and width come straight from the caller, and the path has no fill.
            Path path = new Path() { Data = pathGeometry, StrokeThickness = thickness, Stroke = brush };
            return path;
        }

        //绘制文字
        public List<TextBox> DrawText(int iWidth, int iHeight, List<RoadInfo> roadList, int delta)
        {
            // Both Calculate lists are indexed by the road's position i, so each must hold at
            // least roadList.Count entries.
            Calculate calculate = new Calculate();
            List<Point> centerPoints = calculate.GetLinkCenterPoint(iWidth, iHeight, roadList);
            List<int> dirs = calculate.GetLinkCenterDir(roadList);
            List<TextBox> textList = new List<TextBox>();
            for (int i = 0; i < roadList.Count; i++)
            {
                TextBox textBox = new TextBox();
                textBox.Text = roadList[i].RoadName;
                // The name is measured with the same font family and size the box uses, and 8 is
                // added to the measured width and height so the box fits the text.
                Typeface typeface = new Typeface(Calculate.fontfamily.ToString());
                FormattedText formattedText = new FormattedText(textBox.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, Calculate.fontsize, Brushes.Black);
                double height = formattedText.Height + 8;
                double width = formattedText.Width + 8;
                textBox.FontFamily = Calculate.fontfamily;
                textBox.FontSize = Calculate.fontsize;
                textBox.Foreground = Calculate.fontcolor;
                textBox.BorderThickness = new Thickness(0, 0, 0, 0);
                textBox.IsReadOnly = true;
                textBox.Background = Brushes.Transparent;
                textBox.Width = width;
                textBox.Height = height;
                // The rotation of 270 minus RoadDir turns about the box centre (RoadDir 90 gives
                // 180, RoadDir 270 gives 0). Because of that, the Left and Top set below place the
                // box by its centre.
                textBox.RenderTransformOrigin = new Point(0.5, 0.5);
                RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
                rotateTransform.Angle = 270 - roadList[i].RoadDir;
                textBox.RenderTransform = rotateTransform;
                // dirs[i] is in degrees and is converted to radians for Math.Cos and Math.Sin.
                double angle = dirs[i] * Math.PI / 180;
                // Which side of the road the label goes on depends on whether the road direction
                // and the link-centre direction differ by under 90 degrees, taken across 0/360.
                if (Math.Abs((roadList[i].RoadDir - dirs[i] + 540) % 360 - 180) < 90)
                {
                    // The label centre moves delta units along dirs[i]. Y is subtracted because
                    // canvas Y grows downward, and half the box size is removed so the box is
                    // centred. Example: RoadDir 350 and dirs 10 give |(880 % 360) − 180| = 20 <
                    // 90, so this side is used.
                    textBox.SetValue(Canvas.LeftProperty, centerPoints[i].X + delta * Math.Cos(angle) - width / 2);
                    textBox.SetValue(Canvas.TopProperty, centerPoints[i].Y - delta * Math.Sin(angle) - height / 2);
                }
                else
                {
                    // The label goes delta units along the reverse of dirs[i], on the other side
                    // of the link centre.
                    textBox.SetValue(Canvas.LeftProperty, centerPoints[i].X - delta * Math.Cos(angle) - width / 2);
                    textBox.SetValue(Canvas.TopProperty, centerPoints[i].Y + delta * Math.Sin(angle) - height / 2);
                }
                textList.Add(textBox);
            }
            return textList;
        }

        //绘制三角形
        private Polygon DrawTriangle(Point point1, Point point2, double width, double height, Brush brush)
        {
            // The triangle is filled and stroked with one brush. Its base is width long and
            // centred on point2, at right angles to the line from point1 to point2. Its tip lies
            // height away from point2, on the side away from point1, provided height is smaller
            // than the distance between the two points.
            Polygon polygon = new Polygon();
            polygon.Fill = brush;
            polygon.FillRule = FillRule.Nonzero;
            polygon.Stroke = brush;
            polygon.StrokeThickness = 1;
            PointCollection myPointCollection = new PointCollection();
            // A vertical line needs its own case because the slope below would divide by zero.
            if (point1.X == point2.X)
            {
                myPointCollection.Add(new Point(point2.X + width / 2, point2.Y));
                myPointCollection.Add(new Point(point2.X - width / 2, point2.Y));
                // Example: point1.Y 100, point2.Y 60 and height 10 give 50 < 100, so the tip goes
                // up to Y 50, away from point1.
                if (point2.Y - height < point1.Y)
                {
                    myPointCollection.Add(new Point(point2.X, point2.Y - height));
                }
                else
                {
                    myPointCollection.Add(new Point(point2.X, point2.Y + height));
                }
                polygon.Points = myPointCollection;
            }
            else if (point1.Y == point2.Y)
            {
                myPointCollection.Add(new Point(point2.X, point2.Y - width / 2));
                myPointCollection.Add(new Point(point2.X, point2.Y + width / 2));
                // Example: point1.X 0, point2.X 60 and height 10 give 70 > 0, so the tip goes to X
                // 70.
                if (point2.X + height > point1.X)
                {
                    myPointCollection.Add(new Point(point2.X + height, point2.Y));
                }
                else
                {
                    myPointCollection.Add(new Point(point2.X - height, point2.Y));
                }
                polygon.Points = myPointCollection;
            }
            else
            {
                // linkAngle holds the slope dy/dx from point1 to point2. Dividing by sqrt(1 +
                // slope²) makes (1, slope) a unit direction for the tip and (slope, −1) a unit
                // normal for the two base corners.
                double linkAngle = (point2.Y - point1.Y) / (point2.X - point1.X);
                myPointCollection.Add(new Point(point2.X + width * linkAngle / (2 * Math.Sqrt(1 + linkAngle * linkAngle)), point2.Y - width / (2 * Math.Sqrt(1 + linkAngle * linkAngle))));
                myPointCollection.Add(new Point(point2.X - width * linkAngle / (2 * Math.Sqrt(1 + linkAngle * linkAngle)), point2.Y + width / (2 * Math.Sqrt(1 + linkAngle * linkAngle))));
                // Example: point1 (0,0), point2 (30,40), height 10 give slope 4/3 and root 5/3, so
                // p = 36 > 0 and the tip is at (36, 48).
                double p = point2.X + height / Math.Sqrt(1 + linkAngle * linkAngle);
                if (p > point1.X)
                {
                    myPointCollection.Add(new Point(p, point2.Y + linkAngle * height / Math.Sqrt(1 + linkAngle * linkAngle)));
                }
                else
                {
                    myPointCollection.Add(new Point(point2.X - height / Math.Sqrt(1 + linkAngle * linkAngle), point2.Y - linkAngle * height / Math.Sqrt(1 + linkAngle * linkAngle)));
                }
                polygon.Points = myPointCollection;
            }
            return polygon;
        }

        //绘制flowmap
        public List<UIElement> DrawLinkTurn(List<RoadInfo> roadList, int iWidth, int iHeight,int maxDefineFlow)
        {
            Calculate calculate = new Calculate();
            // GetLinkThickness turns flow into drawn width; a flow of 300 at a thickness of 0.01
            // is stroked at Math.Ceiling(3) = 3.
            double thickness = calculate.GetLinkThickness(roadList, maxDefineFlow);
            List<UIElement> aList = new List<UIElement>();
            //颜色排布
            List<Brush> pathColorList;
            // The brush is picked by the entry road's index i, so every turn leaving one entry
            // road shares a colour. The shared GraphManager.colorList wins when it is non-empty;
            // otherwise four fixed colours are used.
            if (GraphManager.colorList.Count != 0)
            {

                pathColorList = GraphManager.colorList;
            }
            else
            {
                var converter = new System.Windows.Media.BrushConverter();
                 pathColorList = new List<Brush> { 
                        (Brush)converter.ConvertFromString("#f2592d"),
                        (Brush)converter.ConvertFromString("#0068a5"),
                        (Brush)converter.ConvertFromString("#ffc500"),
                        (Brush)converter.ConvertFromString("#118b0f") };
            }
            // Link centres and turn centres are each shifted for the entering side ("in") and the
            // leaving side ("out"). The entry end of a turn uses the in lists at i, and the exit
            // end uses the out lists at j.
            List<Point> centerPoints = calculate.GetLinkCenterPoint(iWidth, iHeight, roadList);
            List<Point> centerTurnPoints = calculate.GetLinkTurnCenterPoint(iWidth, iHeight, roadList);
            List<Point> centerPointsShiftIn = calculate.GetLinkCenterShiftPoint(centerPoints, roadList, "in", maxDefineFlow, iWidth, iHeight);
            List<Point> centerTurnPointsShiftIn = calculate.GetLinkCenterShiftPoint(centerTurnPoints, roadList, "in", maxDefineFlow, iWidth, iHeight);
            List<Point> centerPointsShiftOut = calculate.GetLinkCenterShiftPoint(centerPoints, roadList, "out", maxDefineFlow, iWidth, iHeight);
            List<Point> centerTurnPointsShiftOut = calculate.GetLinkCenterShiftPoint(centerTurnPoints, roadList, "out", maxDefineFlow, iWidth, iHeight);
            for (int i = 0; i < roadList.Count; i++)
            {
                // Only the exit at this index, the one GetStraightPointID returns for road i, gets
                // an arrowhead; −1 is handled below.
                int straightRoadIndex = calculate.GetStraightPointID(i, roadList);
                for (int j = 0; j < roadList.Count; j++)
                {
                    // The exit's total outflow sizes the arrowhead for the straight target.
                    int foutflow = calculate.GetLinkFlow(roadList, "out", roadList[j].RoadId);
                    // Only the first Flows set of each road is drawn, so every road needs at least
                    // one entry in FlowsList.
                    foreach (FlowInfo flowInfo in roadList[i].FlowsList[0].FlowList)
                    {
                        if ((flowInfo.StartId == roadList[i].RoadId) && (flowInfo.EndId == roadList[j].RoadId))
                        {
                            Polygon aPolygon = new Polygon();
                            // Each of the four anchors is refined per flow by
                            // GetLinkTurnPointByFlow, using its one shifted point, the flow's end
                            // ids, its TurnShow and the thickness.
                            Point startPoint = calculate.GetLinkTurnPointByFlow(new List<Point> { centerPointsShiftIn[i] }, roadList, "in", flowInfo.StartId, flowInfo.EndId, flowInfo.TurnShow, thickness);
                            Point startTurnPoint = calculate.GetLinkTurnPointByFlow(new List<Point> { centerTurnPointsShiftIn[i] }, roadList, "in", flowInfo.StartId, flowInfo.EndId, flowInfo.TurnShow, thickness);
                            Point endTurnPoint = calculate.GetLinkTurnPointByFlow(new List<Point> { centerTurnPointsShiftOut[j] }, roadList, "out", flowInfo.StartId, flowInfo.EndId, flowInfo.TurnShow, thickness);
                            Point endPoint = calculate.GetLinkTurnPointByFlow(new List<Point> { centerPointsShiftOut[j] }, roadList, "out", flowInfo.StartId, flowInfo.EndId, flowInfo.TurnShow, thickness);

                            // The path ends at endTurnTriPoint, which GetPoint derives from
                            // endPoint and endTurnPoint at factor 0.4, not at endPoint itself.
                            Point endTurnTriPoint = calculate.GetPoint(endPoint, endTurnPoint, 0.4);
                            Path aPath = DrawTurn(startPoint, startTurnPoint, endTurnPoint, endTurnTriPoint, centerTurnPoints[i], centerTurnPoints[j], roadList[i].RoadDir, roadList[j].RoadDir, pathColorList[i], Math.Ceiling(flowInfo.FlowValue * thickness), iWidth, iHeight);

                            if (j == straightRoadIndex)  //直行
                            {
                                // Arrowhead width is 1.75 × the exit's total outflow × thickness
                                // (e.g. 400 × 0.01 × 1.75 = 7). Its height is 0.4 of the distance
                                // between the exit's shifted centre and its shifted turn centre.
                                double width = 1.75 * foutflow * thickness;
                                double height = 0.4 * Math.Sqrt(Math.Pow(centerPointsShiftOut[j].Y - centerTurnPointsShiftOut[j].Y, 2) + Math.Pow(centerPointsShiftOut[j].X - centerTurnPointsShiftOut[j].X, 2));
                                Point triPoint = calculate.GetPoint(centerPointsShiftOut[j], centerTurnPointsShiftOut[j], 0.4);
                                aPolygon = DrawTriangle(centerTurnPointsShiftOut[j], triPoint, width, height, pathColorList[i]);
                            }
                            if (straightRoadIndex == -1 && j == i)   //直行
                            {
                                // With no straight exit, a flow back to its own road gets the
                                // arrowhead, sized by that road's total outflow.
                                double fout1flow = calculate.GetLinkFlow(roadList, "out", roadList[i].RoadId);
                                double width = 1.75 * fout1flow * thickness;
                                double height = 0.4 * Math.Sqrt(Math.Pow(centerPointsShiftOut[j].Y - centerTurnPointsShiftOut[j].Y, 2) + Math.Pow(centerPointsShiftOut[j].X - centerTurnPointsShiftOut[j].X, 2));
                                Point aPoint = calculate.GetPoint(centerPointsShiftOut[i], centerTurnPointsShiftOut[i], 0.4);
                                aPolygon = DrawTriangle(centerTurnPointsShiftOut[j], aPoint, width, height, pathColorList[i]);
                            }
                            // A flow without an arrowhead still adds the empty Polygon. The
                            // polygon is added before its path, so the path draws over it when the
                            // list is added to a Canvas in order.
                            aList.Add(aPolygon);
                            aList.Add(aPath);
                        }
                    }
                }
            }
            return aList;
        }

        //绘制表图
        public List<Grid> DrawFlowTable(List<RoadInfo> roadList, int iWidth, int iHeight, double scale, int delta,int maxDefineFlow)
        {
            // Keys are TurnShow values. A non-zero flow whose TurnShow has no key throws
            // KeyNotFoundException when its column is built.
            Dictionary<int, string> aDic = new Dictionary<int, string>();
            aDic.Add(0, "turn");
            aDic.Add(1, "left");
            aDic.Add(2, "straight");
            aDic.Add(3, "right");
            Calculate calculate = new Calculate();
            List<Point> centerPoints = calculate.GetLinkCenterPoint(iWidth, iHeight, roadList);
            List<Point> centerPointsShiftIn = calculate.GetLinkCenterShiftPoint(centerPoints, roadList, "in", maxDefineFlow, iWidth, iHeight);

            double thickness = calculate.GetLinkThickness(roadList,maxDefineFlow);
            List<Grid> aList = new List<Grid>();
            for (int i = 0; i < roadList.Count; i++)
            {
                List<FlowInfo> aflow = roadList[i].FlowsList[0].FlowList;
                // Each road gets one table: scale × width wide and 0.55 × scale × height tall. It
                // rotates by 270 minus RoadDir about its top-left corner, so its position is set
                // by that corner.
                Grid aGrid = new Grid();
                aGrid.Background = Brushes.White;
                aGrid.Width = scale * iWidth;
                aGrid.Height = 0.55 * scale * iHeight;
                aGrid.RenderTransformOrigin = new Point(0,0);
                RotateTransform rotateTransform = new RotateTransform();
                rotateTransform.Angle = 270-roadList[i].RoadDir;
                aGrid.RenderTransform = rotateTransform;
                int i1flow = calculate.GetLinkFlow(roadList, "in", roadList[i].RoadId);
                // GetShiftPoint moves every in-side centre by half of this road's inflow times
                // thickness, and only entry i of the result is used.
                List<Point> oPoints = calculate.GetShiftPoint(centerPointsShiftIn, roadList, "in", i1flow * thickness / 2);
                double angle = roadList[i].RoadDir * Math.PI / 180;
                // Every branch moves the corner back by the table height along RoadDir. The four
                // 90-degree sectors around 0, 90, 180 and 270 then add the delta gap up, left,
                // down or right.
                if ((roadList[i].RoadDir <= 45) || (roadList[i].RoadDir >= 315))
                {
                    aGrid.SetValue(Canvas.LeftProperty, oPoints[i].X - aGrid.Height * Math.Cos(angle));
                    aGrid.SetValue(Canvas.TopProperty, oPoints[i].Y + aGrid.Height * Math.Sin(angle) - delta);
                }
                else if (roadList[i].RoadDir > 45 && roadList[i].RoadDir <= 135)
                {
                    aGrid.SetValue(Canvas.LeftProperty, oPoints[i].X - aGrid.Height * Math.Cos(angle) - delta);
                    aGrid.SetValue(Canvas.TopProperty, oPoints[i].Y + aGrid.Height * Math.Sin(angle));
                }
                else if (roadList[i].RoadDir > 135 && roadList[i].RoadDir <= 225)
                {
                    aGrid.SetValue(Canvas.LeftProperty, oPoints[i].X - aGrid.Height * Math.Cos(angle));
                    aGrid.SetValue(Canvas.TopProperty, oPoints[i].Y + aGrid.Height * Math.Sin(angle) + delta);
                }
                else
                {
                    aGrid.SetValue(Canvas.LeftProperty, oPoints[i].X - aGrid.Height * Math.Cos(angle) + delta);
                    aGrid.SetValue(Canvas.TopProperty, oPoints[i].Y + aGrid.Height * Math.Sin(angle));
                }
                List<FlowInfo> flowInfos = new List<FlowInfo>();
              
                // Zero flows are dropped, so there is one content column per non-zero flow; with
                // none, the table has only one separator column.
                foreach (FlowInfo flow in aflow)
                {
                    if (flow.FlowValue != 0)
                    {
                        flowInfos.Add(flow);
                    }
                }
                int num = flowInfos.Count;
                // There are five rows: separators in rows 0, 2 and 4 (set to Auto below), icons in
                // row 1, and values in row 3, which gets 1.5 times the icon row's share.
                for (int row = 0; row < 5; row++)
                {
                    aGrid.RowDefinitions.Add(new RowDefinition());
                }
                GridLength rowHeight1 = new GridLength(1, GridUnitType.Star);
                GridLength rowHeight2 = new GridLength(1.5, GridUnitType.Star);
                aGrid.RowDefinitions[1].Height = rowHeight1;
                aGrid.RowDefinitions[3].Height = rowHeight2;
                // The 2 × num + 1 columns alternate separator and content. Even columns hold
                // zero-width GridSplitters, and odd column col shows flow col / 2, e.g. columns 1,
                // 3 and 5 show flows 0, 1 and 2.
                for (int col = 0; col < 2 * num + 1; col++)
                {
                    aGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }
                for (int row = 0; row < 5; row += 2)   //贯穿行
                {
                    GridSplitter gs = new GridSplitter();
                    gs.Height = 0;
                    gs.Background = Brushes.Gray;
                    gs.SetValue(Grid.RowProperty, row);
                    gs.SetValue(Grid.ColumnSpanProperty, 2 * num + 1);
                    gs.HorizontalAlignment = HorizontalAlignment.Stretch;
                    gs.VerticalAlignment = VerticalAlignment.Center;
                    aGrid.RowDefinitions[row].Height = GridLength.Auto;
                    aGrid.Children.Add(gs);
                }
                for (int col = 0; col < 2 * num + 1; col += 2)  //贯穿列
                {
                    GridSplitter gs = new GridSplitter();
                    gs.Width = 0;
                    gs.Background = Brushes.Gray;
                    gs.SetValue(Grid.ColumnProperty, col);
                    gs.SetValue(Grid.RowProperty, 0);
                    gs.SetValue(Grid.RowSpanProperty, 5);
                    gs.HorizontalAlignment = HorizontalAlignment.Center;
                    gs.VerticalAlignment = VerticalAlignment.Stretch;
                    aGrid.ColumnDefinitions[col].Width = GridLength.Auto;
                    aGrid.Children.Add(gs);
                }
                for (int col = 1; col < 2 * num + 1; col += 2)   //Image,TextBlock
                {
                    Image aImage = new Image();
                    // The icon is loaded from the relative path \images\<name>.png, where the name
                    // comes from the TurnShow map above.
                    string s = "\\images\\" + aDic[flowInfos[col / 2].TurnShow] + ".png";
                    var source = new BitmapImage(new Uri(s, UriKind.Relative));
                    aImage.Source = source;
                    aImage.Stretch = System.Windows.Media.Stretch.Uniform;
                    aImage.SetValue(Grid.RowProperty, 1);
                    aImage.SetValue(Grid.ColumnProperty, col);
                    TextBlock aTextBlock = new TextBlock();
                    aTextBlock.Foreground = Brushes.Black;
                    aTextBlock.Text = flowInfos[col / 2].FlowValue.ToString();
                    // LayoutTransform rotates the value before layout, unlike RenderTransform, so
                    // the cell measures the turned text.
                    RotateTransform rt = new RotateTransform(90);
                    aTextBlock.LayoutTransform = rt;
                    aTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                    aTextBlock.VerticalAlignment = VerticalAlignment.Center;
                    aTextBlock.SetValue(Grid.RowProperty, 3);
                    aTextBlock.SetValue(Grid.ColumnProperty, col);
                    aTextBlock.Background = Brushes.Transparent;
                    aTextBlock.FontSize = GetFontSize(iWidth);
                    aGrid.Children.Add(aImage);
                    aGrid.Children.Add(aTextBlock);
                }
                aList.Add(aGrid);
            }
            return aList;
        }

        /// <summary>
        /// Scales with canvas width through the static Calculate.scale; e.g. 0.2 and a width of 500
        /// give 10.
        /// </summary>
        public double GetFontSize(int iWidth)
        {
            return Calculate.scale * iWidth / 10;
        }
    }
}
