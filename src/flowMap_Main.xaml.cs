/*
 * Runs the main window of a road-junction flow map editor: up to four roads, each with a name, an
 * angle and U-turn, left, straight and right volumes typed into text boxes. Drawing validates the
 * boxes, turns them into RoadInfo objects with FlowInfo entries in the static roadList, and hands
 * that list to DrawFlowMap, whose canvas replaces the content of flowMap. Opening a .flw file
 * deserializes a Roads object, copies its font, colour and scale settings into the Calculate and
 * GraphManager statics, then draws its roads and refills the boxes. Zoom and pan go through
 * ShapeManager, and every redraw passes Calculate's zoom and offsets.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Input;

using System.Diagnostics;


namespace FlowMap
{
    /// <summary>
    /// flowMap_Main.xaml 的交互逻辑
    /// </summary>
    public partial class flowMap_Main : Window
    {
        /// <summary>
        /// The road list that every redraw and the save command use, one list for the whole
        /// process. GetRoadList appends to it and OpenFile replaces it, so a fresh build must clear
        /// it first.
        /// </summary>
        public static List<RoadInfo> roadList = new List<RoadInfo>();
        /// <summary>
        /// Background brush shared by the map and the main grid. It is set on load, by the default
        /// button and from an opened file, and applied again after the graph dialog closes.
        /// </summary>
        public static SolidColorBrush flowMap_bgcolor;
        /// <summary>
        /// File to open once the window has loaded; while it is null the default values stay on
        /// screen.
        /// </summary>
        public static string startUpFilePath;

        public flowMap_Main()
        {
            InitializeComponent();
        }
       
        /// <summary>
        /// Order matters here: the background and default values are set first, so a start-up file
        /// opened next overwrites the defaults, and the file association is handled last.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            flowMap_bgcolor = (SolidColorBrush)bc.ConvertFromString("#2b2b2b"); //设置整个软件的背景色
            flowMap.Background = flowMap_bgcolor;
            grid_Main.Background = flowMap_bgcolor;

            /*************************显示默认值*****************************/
            tbName0.Text = "东路";
            tbName1.Text = "北路";
            tbName2.Text = "西路";
            tbName3.Text = "南路";
            tbDir0.Text = "0";
            tbDir1.Text = "90";
            tbDir2.Text = "180";
            tbDir3.Text = "270";
            tbTurn0.Text = "100";
            tbTurn1.Text = "100";
            tbTurn2.Text = "100";
            tbTurn3.Text = "100";
            tbLeft0.Text = "300";
            tbLeft1.Text = "300";
            tbLeft2.Text = "300";
            tbLeft3.Text = "300";
            tbStraight0.Text = "1000";
            tbStraight1.Text = "1000";
            tbStraight2.Text = "1000";
            tbStraight3.Text = "1000";
            tbRight0.Text = "300";
            tbRight1.Text = "300";
            tbRight2.Text = "300";
            tbRight3.Text = "300";
            /**************结束********************************************/

           
            if (startUpFilePath != null)
            {
                OpenFile(startUpFilePath);
            }

            // The association is written only when .flw is not yet registered, so this block runs
            // on a first start and is skipped on later ones.
            if (!FileTypeRegisterManager.FileTypeRegister.FileTypeRegistered(".flw"))  //若用户未关联.flw后缀名的文件
            {
                FileTypeRegisterManager.FileTypeRegInfo info = new FileTypeRegisterManager.FileTypeRegInfo(".flw");
                info.Description = "恒远流量图文件";
                // The association points at the running executable and at soft.ico in its start-up
                // folder.
                info.ExePath = System.Windows.Forms.Application.ExecutablePath;
                info.ExtendName = ".flw";
                info.IcoPath = System.Windows.Forms.Application.StartupPath + "\\soft.ico";
                FileTypeRegisterManager.FileTypeRegister.RegisterFileType(info);


                // Takes the first process named explorer and kills it.
                Process[] processes = Process.GetProcesses();  //用刷新资源管理器使关联立即生效
                Process proc = processes.Where(proc1 => proc1.ProcessName.Equals("explorer")).FirstOrDefault();
                proc.Kill();
            }
        }

        //鼠标滚轮缩放
        private void flowMap_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ShapeManager ss = new ShapeManager();
            // A positive wheel delta calls ZoomIn and any other delta calls ZoomOut; the size of
            // the step is decided inside ShapeManager.
            if (e.Delta > 0)
            {
                ss.ZoomIn(flowMap);
            }
            else
            {
                ss.ZoomOut(flowMap);
            }
        }
        /// <summary>
        /// Last pointer position relative to the drawn canvas; the direction of a drag comes from
        /// comparing each new position with this one.
        /// </summary>
        Point previousMousePoint;
        //鼠标移动
        private void flowMap_MouseMove(object sender, MouseEventArgs e)
        {
            ShapeManager ss = new ShapeManager();
            // Positions are measured against the first child of the sender grid, which is the
            // canvas the draw methods put there.
            Canvas cs = (sender as Grid).Children[0] as Canvas;
            Point nowPoint = e.GetPosition(cs);

            double moveX = nowPoint.X - previousMousePoint.X;
            double moveY = nowPoint.Y - previousMousePoint.Y;

            // Only the sign of each offset counts: one move step per axis per event, however far
            // the pointer went. A drag with moveX 5 and moveY -3 calls MoveRight and MoveUp; an
            // offset of 0 calls nothing on that axis.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (moveX > 0)
                {      
                    ss.MoveRight(flowMap);
                }
                if (moveX < 0)
                {
                    ss.MoveLeft(flowMap);
                }
                if (moveY < 0)
                {
                    ss.MoveUp(flowMap);
                }
                if (moveY > 0)
                {
                    ss.MoveDown(flowMap);
                }
            }
            // Stored on every move, pressed or not, so the first step of a drag is measured from
            // where the pointer last hovered.
            previousMousePoint = nowPoint;
        }

        private void flowMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the cursor changes here; the panning itself happens in flowMap_MouseMove while
            // the button is held down.
            flowMap.Cursor = Cursors.Hand;
        }

        private void flowMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            flowMap.Cursor = Cursors.Arrow;
        }

        //获取道路与流向集合
        public List<RoadInfo> GetRoadList()
        {
            //1.获取控件的内容
            //1.1 获取是否启用
            List<bool> isReadonlyList = new List<bool>();
            // Index 0 to 3 in these lists is the road's column, and a read-only name box marks
            // that road as disabled.
            isReadonlyList.Add(tbName0.IsReadOnly);
            isReadonlyList.Add(tbName1.IsReadOnly);
            isReadonlyList.Add(tbName2.IsReadOnly);
            isReadonlyList.Add(tbName3.IsReadOnly);
            //1.2 获取道路名称
            List<string> roadNameList = new List<string>();
            roadNameList.Add(tbName0.Text);
            roadNameList.Add(tbName1.Text);
            roadNameList.Add(tbName2.Text);
            roadNameList.Add(tbName3.Text);
            //1.3 获取道路角度
            List<int> roadDirList = new List<int>();
            // GetFlowMap validates only the enabled roads' boxes; a disabled road's box may be empty
            // or non-numeric, reads as 0 and is left out below.
            roadDirList.Add(GetBoxValue(tbDir0));
            roadDirList.Add(GetBoxValue(tbDir1));
            roadDirList.Add(GetBoxValue(tbDir2));
            roadDirList.Add(GetBoxValue(tbDir3));
            //1.4 获取流向数值
            List<FlowInfo> flowInfoList = new List<FlowInfo>();
            // Arguments are volume, start road, end road and turn kind (0 U-turn, 1 left, 2
            // straight, 3 right). For road i the end road is i for a U-turn, (i+3)%4 for left,
            // (i+2)%4 for straight and (i+1)%4 for right, so road 2's left turn ends at road 1.
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbTurn0), "0", "0", 0));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbLeft0), "0", "3", 1));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbStraight0), "0", "2", 2));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbRight0), "0", "1", 3));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbTurn1), "1", "1", 0));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbLeft1), "1", "0", 1));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbStraight1), "1", "3", 2));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbRight1), "1", "2", 3));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbTurn2), "2", "2", 0));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbLeft2), "2", "1", 1));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbStraight2), "2", "0", 2));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbRight2), "2", "3", 3));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbTurn3), "3", "3", 0));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbLeft3), "3", "2", 1));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbStraight3), "3", "1", 2));
            flowInfoList.Add(new FlowInfo(GetBoxValue(tbRight3), "3", "0", 3));

            //2.构建道路中的实例
            int notEnabledRoad = 10;  //作为禁用的道路寄存变量
            // notEnabledRoad starts at 10, an id no flow ends at, and keeps the index of the last
            // disabled road, so at most one end road is filtered out below.
            for (int i = 0; i < roadNameList.Count; i++)  //构建道路集合
            {
                if (isReadonlyList[i] == false)
                {
                    // The road id is the column index, so with road 1 disabled the ids are 0, 2
                    // and 3 rather than 0, 1 and 2.
                    RoadInfo roadInfo = new RoadInfo(i.ToString(), roadNameList[i], roadDirList[i]);
                    // Adds to the shared static list rather than a new one; both callers clear
                    // roadList beforehand, otherwise each draw would repeat the roads.
                    roadList.Add(roadInfo);
                }
                else
                {
                    notEnabledRoad = i;
                }
            }
            foreach (RoadInfo road in roadList)  //构建流向集合
            {
                
                // Each road gets exactly one Flows entry here; index 0 is the one OpenFile reads
                // back into the boxes.
                road.FlowsList.Add(new Flows());
                foreach (FlowInfo flowInfo in flowInfoList)
                {
                    // Keeps the flows that start at this road unless they end at the disabled
                    // road. With road 1 disabled, road 0 keeps its U-turn, left to 3 and straight
                    // to 2, and drops right to 1.
                    if (flowInfo.StartId == road.RoadId && flowInfo.EndId != notEnabledRoad.ToString())
                    {
                        road.FlowsList[0].FlowList.Add(flowInfo);  //0为当前时段数据
                    }
                }
            }

            //3.存储数据
            return roadList;
        }

        //绘制流向图
        private void GetFlowMap()
        {
            // All three flags start true and each check below can only clear its own flag; drawing
            // needs all three to stay true.
            bool isInteger = true;  //是否均为正整数
            bool isAngle = true;  //角度是否合理
            bool isForkRoad = true; //是否为三岔口或四岔口

            //检测是否均为整数
            TextBox tb;
            int i;
            foreach (UIElement ui in flowInfoGrid.Children)
            {
                if (ui is TextBox)
                {
                    tb = ui as TextBox;


                    // A negative number fails the check in any box, read-only or not.
                    if (int.TryParse(tb.Text, out i))
                    {
                        if (i < 0) isInteger = false;

                    }
                    else
                    {
                        // Text that is not a number fails only in an editable box whose Tag is not
                        // name, so names and the boxes of a disabled road may hold anything.
                        if (tb.IsReadOnly == false && tb.Tag.ToString() != "name")
                        {
                            isInteger = false;
                        }
                    }

                }
            }
            //三岔路口模式再校验
            int checkForkNum = 4;
            // The road count comes from the name boxes' IsEnabled: 4 means a four-way junction, 3
            // a three-way one.
            if (tbName0.IsEnabled == false) checkForkNum--;
            if (tbName1.IsEnabled == false) checkForkNum--;
            if (tbName2.IsEnabled == false) checkForkNum--;
            if (tbName3.IsEnabled == false) checkForkNum--;
            // With two or fewer roads neither angle branch below matches, so isAngle stays true
            // and only the junction message (and the number message, if that failed) appears.
            if (checkForkNum < 3)
            {
                isForkRoad = false;
            }


            int dir0, dir1, dir2, dir3;



            // Angles are checked only once every enabled box is known to parse; a disabled road's
            // box reads as 0.
            if (isInteger)  //检测是否角度是否合理
            {
                dir0 = GetBoxValue(tbDir0);
                dir1 = GetBoxValue(tbDir1);
                dir2 = GetBoxValue(tbDir2);
                dir3 = GetBoxValue(tbDir3);
                if (checkForkNum == 4)
                {
                    // Angles must rise by more than 30 degrees from road to road, and the span
                    // from road 0 to road 3 must stay under 330, which keeps the wrap-round gap
                    // from road 3 back to road 0 above 30. Defaults 0, 90, 180, 270 pass with gaps
                    // of 90 and a span of 270; 0, 20, 180, 270 fails on the first gap.
                    if (dir1 - dir0 > 30 && dir2 - dir1 > 30 && dir3 - dir2 > 30 && dir3 - dir0 < 330)
                    {
                        isAngle = true;
                    }
                    else
                    {
                        isAngle = false;
                    }
                }
                // With three roads the disabled one is left out of both the gap and span checks, so
                // its box may be empty.
                if (checkForkNum == 3 && tbDir0.IsEnabled == false)
                {
                    // The same rules on the three remaining roads. With road 0 off, angles 10,
                    // 180, 350 for roads 1 to 3 fail on the span of 340 even though both gaps are
                    // over 30.
                    if (dir2 - dir1 > 30 && dir3 - dir2 > 30 && dir3 - dir1 < 330)
                    {
                        isAngle = true;
                    }
                    else
                    {
                        isAngle = false;
                    }
                }
                if (checkForkNum == 3 && tbDir1.IsEnabled == false)
                {
                    if (dir2 - dir0 > 30 && dir3 - dir2 > 30 && dir3 - dir0 < 330)
                    {
                        isAngle = true;
                    }
                    else
                    {
                        isAngle = false;
                    }
                }
                if (checkForkNum == 3 && tbDir2.IsEnabled == false)
                {
                    if (dir1 - dir0 > 30 && dir3 - dir1 > 30 && dir3 - dir0 < 330)
                    {
                        isAngle = true;
                    }
                    else
                    {
                        isAngle = false;
                    }
                }
                if (checkForkNum == 3 && tbDir3.IsEnabled == false)
                {
                    if (dir1 - dir0 > 30 && dir2 - dir1 > 30 && dir2 - dir0 < 330)
                    {
                        isAngle = true;
                    }
                    else
                    {
                        isAngle = false;
                    }
                }
                
            }
            


            // On failure each failed check shows its own message box, so more than one may appear
            // in a row.
            if (isInteger && isForkRoad && isAngle)
            {
                DrawFlowMap dfm = new DrawFlowMap();
                // roadList must be empty before GetRoadList, which appends to it; the list
                // returned is that same static list.
                roadList.Clear();
                roadList = GetRoadList();
                // A new drawing resets the view to zoom 1 with no offset, undoing any earlier
                // wheel zoom or drag.
                Calculate.zoomRatio = 1;  //缩放倍数
                Calculate.moveX = 0;   //X轴平移
                Calculate.moveY = 0;   //Y轴平移

                // The zoom ratio is passed for both axes, so scaling stays uniform.
                Canvas flowMapCanvas = dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, roadList, Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY);

                flowMap.Children.Clear();
                flowMap.Children.Add(flowMapCanvas);
                //获取相邻道路
                tbInRoad0.Text = GetRoadDirName(GetBoxValue(tbDir0));
                tbInRoad1.Text = GetRoadDirName(GetBoxValue(tbDir1));
                tbInRoad2.Text = GetRoadDirName(GetBoxValue(tbDir2));
                tbInRoad3.Text = GetRoadDirName(GetBoxValue(tbDir3));
            }
            else
            {
                if (!isInteger) System.Windows.Forms.MessageBox.Show("输入为空或有负值！请检查并重新输入！");
                if (!isForkRoad) System.Windows.Forms.MessageBox.Show("仅支持三叉口和四叉口！");
                if (!isAngle) System.Windows.Forms.MessageBox.Show("角度需从小到大排列，相邻两个角相差必须大于30度小于330度！");
            }
            System.Windows.Input.Keyboard.Focus(tbInRoad0); //输入框获得焦点,输入框中值变化后，相邻道路也跟着变化
        }

        //绘制流向图
        private void btn_drawFlowMap_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            GetFlowMap(); //绘制流向图
        }

        //启用或禁用道路
        private void cb_Click(object sender, RoutedEventArgs e)
        {
            // Tag "0" to "3" picks the road column and any other tag changes nothing. Only sender
            // is read, so OpenFile can call this with null event arguments.
            CheckBox cb_s = sender as CheckBox;
            string checkBoxTag = cb_s.Tag.ToString();
            // Ticked makes the road's boxes editable and unticked makes them read-only, which
            // GetRoadList and GetFlowMap read as disabled.
            bool isReadOnly = !cb_s.IsChecked.Value;  //输入框是否只读
            switch (checkBoxTag)
            {
                case "0":
                    tbName0.IsReadOnly = isReadOnly;
                    tbDir0.IsReadOnly = isReadOnly;
                    tbTurn0.IsReadOnly = isReadOnly;
                    tbLeft0.IsReadOnly = isReadOnly;
                    tbStraight0.IsReadOnly = isReadOnly;
                    tbRight0.IsReadOnly = isReadOnly;
                    break;
                case "1":
                    tbName1.IsReadOnly = isReadOnly;
                    tbDir1.IsReadOnly = isReadOnly;
                    tbTurn1.IsReadOnly = isReadOnly;
                    tbLeft1.IsReadOnly = isReadOnly;
                    tbStraight1.IsReadOnly = isReadOnly;
                    tbRight1.IsReadOnly = isReadOnly;
                    break;
                case "2":
                    tbName2.IsReadOnly = isReadOnly;
                    tbDir2.IsReadOnly = isReadOnly;
                    tbTurn2.IsReadOnly = isReadOnly;
                    tbLeft2.IsReadOnly = isReadOnly;
                    tbStraight2.IsReadOnly = isReadOnly;
                    tbRight2.IsReadOnly = isReadOnly;
                    break;
                case "3":
                    tbName3.IsReadOnly = isReadOnly;
                    tbDir3.IsReadOnly = isReadOnly;
                    tbTurn3.IsReadOnly = isReadOnly;
                    tbLeft3.IsReadOnly = isReadOnly;
                    tbStraight3.IsReadOnly = isReadOnly;
                    tbRight3.IsReadOnly = isReadOnly;
                    break;
            }
        }

        //显示默认值
        private void btn_defaultValue_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Puts every box, read-only state and checkbox back to the start-up defaults, then
            // draws straight away without the GetFlowMap checks.
            tbName0.Text = "东路";
            tbName1.Text = "北路";
            tbName2.Text = "西路";
            tbName3.Text = "南路";
            tbName0.IsReadOnly = false;
            tbName1.IsReadOnly = false;
            tbName2.IsReadOnly = false;
            tbName3.IsReadOnly = false;
            tbDir0.Text = "0";
            tbDir1.Text = "90";
            tbDir2.Text = "180";
            tbDir3.Text = "270";
            tbDir0.IsReadOnly = false;
            tbDir1.IsReadOnly = false;
            tbDir2.IsReadOnly = false;
            tbDir3.IsReadOnly = false;
            tbTurn0.Text = "100";
            tbTurn1.Text = "100";
            tbTurn2.Text = "100";
            tbTurn3.Text = "100";
            tbTurn0.IsReadOnly = false;
            tbTurn1.IsReadOnly = false;
            tbTurn2.IsReadOnly = false;
            tbTurn3.IsReadOnly = false;
            tbLeft0.Text = "300";
            tbLeft1.Text = "300";
            tbLeft2.Text = "300";
            tbLeft3.Text = "300";
            tbLeft0.IsReadOnly = false;
            tbLeft1.IsReadOnly = false;
            tbLeft2.IsReadOnly = false;
            tbLeft3.IsReadOnly = false;
            tbStraight0.Text = "1000";
            tbStraight1.Text = "1000";
            tbStraight2.Text = "1000";
            tbStraight3.Text = "1000";
            tbStraight0.IsReadOnly = false;
            tbStraight1.IsReadOnly = false;
            tbStraight2.IsReadOnly = false;
            tbStraight3.IsReadOnly = false;
            tbRight0.Text = "300";
            tbRight1.Text = "300";
            tbRight2.Text = "300";
            tbRight3.Text = "300";
            tbRight0.IsReadOnly = false;
            tbRight1.IsReadOnly = false;
            tbRight2.IsReadOnly = false;
            tbRight3.IsReadOnly = false;
            cb0.IsChecked = true;
            cb1.IsChecked = true;
            cb2.IsChecked = true;
            cb3.IsChecked = true;

            DrawFlowMap dfm = new DrawFlowMap();
            roadList.Clear();
            roadList = GetRoadList();
            BrushConverter bc = new BrushConverter();
            // Also restores the default background, which an opened file may have changed.
            flowMap_bgcolor = (SolidColorBrush)bc.ConvertFromString("#2b2b2b");
            flowMap.Background = flowMap_bgcolor;
            grid_Main.Background = flowMap_bgcolor;

            Calculate.zoomRatio = 1;  //缩放倍数
            Calculate.moveX = 0;   //X轴平移
            Calculate.moveY = 0;   //Y轴平移

            Canvas flowMapCanvas = dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, roadList, Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY);

            flowMap.Children.Clear();
            flowMap.Children.Add(flowMapCanvas);
            //获取相邻道路
            tbInRoad0.Text = GetRoadDirName(int.Parse(tbDir0.Text));
            tbInRoad1.Text = GetRoadDirName(int.Parse(tbDir1.Text));
            tbInRoad2.Text = GetRoadDirName(int.Parse(tbDir2.Text));
            tbInRoad3.Text = GetRoadDirName(int.Parse(tbDir3.Text));
        }

        //打开文件
        private void OpenFile(string filename)
        {
            // Needs a readable file holding Roads XML; a missing file or bad XML throws from
            // FileStream or Deserialize before anything on screen has changed.
            Roads li;
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                //利用XmlSerializer类读取流量图文件
                XmlSerializer xmlser = new XmlSerializer(typeof(Roads));

                li = (Roads)xmlser.Deserialize(fs); //反序列化对象
            }
            Calculate.fontfamily = new FontFamily(li.Fontfamily);
            Calculate.fontsize = li.Fontsize;
            BrushConverter bc = new BrushConverter();
            Calculate.fontcolor = (SolidColorBrush)bc.ConvertFromString(li.Fontcolor);
            // bool.Parse takes only true or false, in any letter case; other text throws after the
            // font settings above are already applied.
            Calculate.flag = bool.Parse(li.Flag);
            Calculate.scale = li.Scale;

            // The four road colours replace GraphManager's list in file order, RoadColor1 first.
            GraphManager.colorList.Clear();
            GraphManager.colorList.Add((Brush)bc.ConvertFromString(li.RoadColor1));
            GraphManager.colorList.Add((Brush)bc.ConvertFromString(li.RoadColor2));
            GraphManager.colorList.Add((Brush)bc.ConvertFromString(li.RoadColor3));
            GraphManager.colorList.Add((Brush)bc.ConvertFromString(li.RoadColor4));

            flowMap_bgcolor = (SolidColorBrush)bc.ConvertFromString(li.BackgroundColor);
            flowMap.Background = flowMap_bgcolor;

            List<RoadInfo> roadList1 = li.RoadList;

            roadList.Clear();
            // The file's list becomes the shared roadList, so saving straight away writes these
            // same roads back.
            roadList = roadList1;

            DrawFlowMap dfm = new DrawFlowMap();
            flowMap.Children.Clear();
            // Unlike GetFlowMap, this keeps the current zoom and offsets instead of resetting
            // them.
            flowMap.Children.Add(dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, roadList1, Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY));

            //显示参数
            tbName0.Text = string.Empty;
            // Every box is blanked first, so a road or turn the file lacks stays empty rather than
            // keeping the old text.
            tbDir0.Text = string.Empty;
            tbTurn0.Text = string.Empty;
            tbLeft0.Text = string.Empty;
            tbStraight0.Text = string.Empty;
            tbRight0.Text = string.Empty;
            tbName1.Text = string.Empty;
            tbDir1.Text = string.Empty;
            tbTurn1.Text = string.Empty;
            tbLeft1.Text = string.Empty;
            tbStraight1.Text = string.Empty;
            tbRight1.Text = string.Empty;
            tbName2.Text = string.Empty;
            tbDir2.Text = string.Empty;
            tbTurn2.Text = string.Empty;
            tbLeft2.Text = string.Empty;
            tbStraight2.Text = string.Empty;
            tbRight2.Text = string.Empty;
            tbName3.Text = string.Empty;
            tbDir3.Text = string.Empty;
            tbTurn3.Text = string.Empty;
            tbLeft3.Text = string.Empty;
            tbStraight3.Text = string.Empty;
            tbRight3.Text = string.Empty;

            // A road's RoadId picks its text box column, so a road disabled when saving leaves its
            // column empty; TurnShow picks the row: 0 U-turn, 1 left, 2 straight, 3 right.
            for (int i = 0; i < roadList1.Count; i++)
            {
                switch (roadList1[i].RoadId)
                {
                    case "0":
                        tbName0.Text = roadList1[i].RoadName;
                        tbDir0.Text = roadList1[i].RoadDir.ToString();
                        tbInRoad0.Text = GetRoadDirName(roadList1[i].RoadDir);
                        break;
                    case "1":
                        tbName1.Text = roadList1[i].RoadName;
                        tbDir1.Text = roadList1[i].RoadDir.ToString();
                        tbInRoad1.Text = GetRoadDirName(roadList1[i].RoadDir);
                        break;
                    case "2":
                        tbName2.Text = roadList1[i].RoadName;
                        tbDir2.Text = roadList1[i].RoadDir.ToString();
                        tbInRoad2.Text = GetRoadDirName(roadList1[i].RoadDir);
                        break;
                    case "3":
                        tbName3.Text = roadList1[i].RoadName;
                        tbDir3.Text = roadList1[i].RoadDir.ToString();
                        tbInRoad3.Text = GetRoadDirName(roadList1[i].RoadDir);
                        break;
                }
                // Only the first Flows entry, the one GetRoadList fills, is shown in the boxes.
                List<FlowInfo> flowInfoList = roadList1[i].FlowsList[0].FlowList;
                for (int j = 0; j < flowInfoList.Count; j++)
                {
                    switch (roadList1[i].RoadId)
                    {
                        case "0":
                            // A flow with TurnShow 2 and FlowValue 1000 on road 0 puts 1000 into
                            // tbStraight0; a later flow of the same kind overwrites it.
                            if (flowInfoList[j].TurnShow == 0)
                            {
                                tbTurn0.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 1)
                            {
                                tbLeft0.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 2)
                            {
                                tbStraight0.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 3)
                            {
                                tbRight0.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            break;
                        case "1":
                            if (flowInfoList[j].TurnShow == 0)
                            {
                                tbTurn1.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 1)
                            {
                                tbLeft1.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 2)
                            {
                                tbStraight1.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 3)
                            {
                                tbRight1.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            break;
                        case "2":
                            if (flowInfoList[j].TurnShow == 0)
                            {
                                tbTurn2.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 1)
                            {
                                tbLeft2.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 2)
                            {
                                tbStraight2.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 3)
                            {
                                tbRight2.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            break;
                        case "3":
                            if (flowInfoList[j].TurnShow == 0)
                            {
                                tbTurn3.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 1)
                            {
                                tbLeft3.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 2)
                            {
                                tbStraight3.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            if (flowInfoList[j].TurnShow == 3)
                            {
                                tbRight3.Text = flowInfoList[j].FlowValue.ToString();
                            }
                            break;
                    }
                }
            }

            // A road that the file does not hold is unticked, and its boxes made read-only as a
            // click on its checkbox does, so a redraw draws the roads of the file.
            foreach (CheckBox cb in new CheckBox[] { cb0, cb1, cb2, cb3 })
            {
                cb.IsChecked = roadList1.Exists(road => road.RoadId == cb.Tag.ToString());
                cb_Click(cb, null);
            }
        }

        //读取输入框数值：禁用道路的输入框不校验，空值或非数字按0
        private int GetBoxValue(TextBox tb)
        {
            // TryParse sets value to 0 when it fails, so text such as 12a, a blank box or a number
            // beyond the int range all give 0.
            int value;
            int.TryParse(tb.Text, out value);
            return value;
        }

        //将道路方位角度转换为文字表示
        private string GetRoadDirName(int dir)
        {
            // dir is an int, so the 22.5-degree borders are never hit exactly: 0 to 22, 338 upward
            // and negatives give east, 23 to 67 north-east, and so on in 45-degree sectors
            // counting anticlockwise from east. 45 gives north-east, and 300 falls through to
            // south-east.
            if (dir < 22.5 || dir > 337.5)
            {
                return "东";
            }
            else if (dir >= 22.5 && dir <= 67.5)
            {
                return "东北";
            }
            else if (dir > 67.5 && dir <= 112.5)
            {
                return "北";
            }
            else if (dir > 112.5 && dir <= 157.5)
            {
                return "西北";
            }
            else if (dir > 157.5 && dir <= 202.5)
            {
                return "西";
            }
            else if (dir > 202.5 && dir <= 247.5)
            {
                return "西南";
            }
            else if (dir > 247.5 && dir <= 292.5)
            {
                return "南";
            }
            else
            {
                return "东南";
            }
        }

        //菜单按钮
        private void btn_menu_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the submenu; the open and save handlers close it again when chosen.
            popSubmenu.IsOpen = !popSubmenu.IsOpen;
        }

        //打开按钮
        private void tb_Open_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            popSubmenu.IsOpen = false;    //自动收起子菜单栏

            System.Windows.Forms.OpenFileDialog sfd = new System.Windows.Forms.OpenFileDialog();
            //设置文件类型 
            sfd.Filter = "flw流量图文件|*.flw";
            //设置当前文件类型
            sfd.FilterIndex = 1;
            //当为true时对话框会还原当前目录，否则不还原当前目录
            sfd.RestoreDirectory = true;

            // Cancelling the dialog leaves the current map and boxes as they are.
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = sfd.FileName;
                OpenFile(filename);

            }
        }

        //流量图保存按钮
        private void tb_Save_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            popSubmenu.IsOpen = false;  //自动收起子菜单栏

            //创建SaveFileDialog,用户保存文件
            System.Windows.Forms.SaveFileDialog savefile = new System.Windows.Forms.SaveFileDialog();
            //设置文件类型 
            savefile.Filter = "flw流量图文件|*.flw";
            //获取或设置一个值，该值指示在关闭对话框前还原当前目录。
            savefile.RestoreDirectory = true;

            //打开一个新的文件，判断savefile.ShowDialog(),选择确定，执行保存操作，选择取消，不执行保存操作
            if (savefile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //获得文件路径名
                string filename = savefile.FileName;

                OpenSaveManager osm = new OpenSaveManager();
                // Saves the static roadList, the roads of the last draw, default reset or opened
                // file, not box edits made since then.
                osm.Save(roadList, filename);
            }
        }

        //流量图输出
        private void tb_Output_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            flowMapDisplay flowmapdisplay = new flowMapDisplay();
            // Shown modally, so the main window waits until it closes.
            flowmapdisplay.ShowDialog();
        }

        //菜单栏悬浮效果
        private void menu_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock tb_menu = sender as TextBlock;

            BrushConverter bc = new BrushConverter();

            // Hover highlight for a menu TextBlock; menu_MouseLeave puts back the main background
            // colour and grey text.
            tb_menu.Background = (Brush)bc.ConvertFromString("#204544");
            tb_menu.Foreground = (Brush)bc.ConvertFromString("#ffffff");
        }

        //菜单栏失去悬浮效果
        private void menu_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock tb_menu = sender as TextBlock;

            BrushConverter bc = new BrushConverter();

            tb_menu.Background = (Brush)bc.ConvertFromString("#2b2b2b");
            tb_menu.Foreground = (Brush)bc.ConvertFromString("#aaaaaa");

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window closes only on OK; any other answer sets e.Cancel and keeps it open.
            if (System.Windows.Forms.MessageBox.Show("确定关闭", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
                e.Cancel = false;
            else
            {
                e.Cancel = true;
            }
        }

        //流量图布局
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Leaves 435 pixels of width for the input panel and 30 of height, then uses the
            // smaller remainder for both sides so the map stays square. A 1200 by 700 grid gives
            // 765 and 670, so the map becomes 670 by 670.
            double maxWidth = grid_Main.ActualWidth - 435;             //流量图最大宽度
            double maxHeight = grid_Main.ActualHeight - 30;            //流量图最大高度
            double maxWidthHeight = maxWidth < maxHeight ? maxWidth : maxHeight;

            flowMap.Height = maxWidthHeight;
            flowMap.Width =maxWidthHeight;
        }

        private void flowMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Every size change redraws from roadList at the current zoom and offsets, so the map
            // fills its new square.
            DrawFlowMap dfm = new DrawFlowMap();
            flowMap.Children.Clear();
            flowMap.Children.Add(dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, roadList, Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY));
        }

        private void flowInfo_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in any flow box validates and redraws, the same as the draw button.
            if (e.Key == Key.Enter)  //当输入框中有值改变时，且按下Enter键
            {
                GetFlowMap();  //绘制流量图

                System.Windows.Input.Keyboard.Focus(tbInRoad0); //输入框获得焦点
            }
        }

        private void btn_graph_Click(object sender, RoutedEventArgs e)
        {
            // The graph dialog is modal; after it closes the map is redrawn from the current
            // statics and the shared background brush is applied again, so changes the dialog made
            // to them show up.
            GraphManager pw = new GraphManager();
            pw.Owner = this;
            pw.ShowDialog();

            DrawFlowMap dfm = new DrawFlowMap();

            Canvas flowMapCanvas = dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, roadList, Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY);

            flowMap.Children.Clear();
            flowMap.Children.Add(flowMapCanvas);
            flowMap.Background = flowMap_bgcolor;
            grid_Main.Background = flowMap_bgcolor;
        }

        private void btn_info_Click(object sender, RoutedEventArgs e)
        {
            flowMap_Info fi = new flowMap_Info();
            fi.ShowDialog();
        }
    }
}
