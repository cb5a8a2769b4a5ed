/*
 * Settings dialog for the flow map that reads and writes static state shared with the drawing
 * code. On load it fills the combo boxes, checkbox, slider and colour swatches from Calculate,
 * flowMap_Main and colorList, and clicking a swatch opens a colour picker that recolours it. OK
 * copies every control back into that state and closes. Apply copies the same values and then
 * redraws the owner's map, while Cancel closes without writing anything. New values only show on
 * the map at the next redraw, which Apply triggers directly.
 */
namespace FlowMap
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Forms;

    /// <summary>
    /// graphManager.xaml 的交互逻辑
    /// </summary>
    public partial class GraphManager : Window
    {
        /// <summary>
        /// Holds the values shown when the dialog loads, keyed by setting. Nothing here reads them
        /// back.
        /// </summary>
        static Dictionary<string, string> graphParas = new Dictionary<string, string>();

        /// <summary>
        /// 道路颜色
        /// </summary>
        public static List<Brush> colorList = new List<Brush>();

        public GraphManager()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Fills the controls from the current shared settings each time the grid loads.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            //绑定流量
            cb_FlowRatio.Items.Add(0.5);
            cb_FlowRatio.Items.Add(1);
            cb_FlowRatio.Items.Add(1.5);
            cb_FlowRatio.Items.Add(2);
            cb_FlowRatio.Text = Calculate.flowRatio.ToString();

            //绑定字体样式
            foreach (System.Windows.Media.FontFamily fontfamily in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                // Lists only fonts that carry a zh-cn family name, adding that localized name;
                // fonts without one are skipped.
                LanguageSpecificStringDictionary lssd = fontfamily.FamilyNames;
                if (lssd.ContainsKey(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn")))
                {
                    string fontName = null;
                    if (lssd.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn"), out fontName))
                    {
                        cb_fontfamily.Items.Add(fontName);
                    }
                }
            }
            cb_fontfamily.Text = Calculate.fontfamily.ToString();

            //绑定字体大小
            for (int i = 6; i <= 40; i += 2)
            {
                // Offers even sizes from 6 to 40, eighteen entries in all.
                cb_fontsize.Items.Add(i);
            }
            cb_fontsize.Text = Calculate.fontsize.ToString();

            //绑定流量状态
            cb_flowstate.IsChecked = !Calculate.flag;

            //绑定缩放系数
            slider_flow.Value = Calculate.scale * 20;

            //绑定字体颜色
            tb_fontcolor.Background = Calculate.fontcolor;

            //绑定道路颜色
            List<RoadInfo> list = flowMap_Main.roadList;
            // Labels are filled only for the roads that exist, so the dialog also opens before any
            // map is drawn. All four colours are always set, so confirming stores four of them.
            if (list.Count > 0) lab_name0.Content = list[0].RoadName;
            if (list.Count > 1) lab_name1.Content = list[1].RoadName;
            if (list.Count > 2) lab_name2.Content = list[2].RoadName;
            if (list.Count == 4) lab_name3.Content = list[3].RoadName;

            // colorList is static, so the four default road colours are created only the first
            // time. After OK or Apply it holds the chosen brushes, and later opens show those.
            if (colorList.Count == 0)
            {
                BrushConverter converter = new BrushConverter();
                colorList = new List<Brush>()
                {
                    (System.Windows.Media.Brush)converter.ConvertFromString("#f2592d"),
                    (System.Windows.Media.Brush)converter.ConvertFromString("#0068a5"),
                    (System.Windows.Media.Brush)converter.ConvertFromString("#ffc500"),
                    (System.Windows.Media.Brush)converter.ConvertFromString("#118b0f")
                };
            }

            // Indexes 0 to 3 need colorList to hold at least four brushes, which both the defaults
            // and the confirm paths provide.
            tb_roadColor0.Background = colorList[0];
            tb_roadColor1.Background = colorList[1];
            tb_roadColor2.Background = colorList[2];
            tb_roadColor3.Background = colorList[3];

            //绑定背景颜色
            tb_bgcolor.Background = flowMap_Main.flowMap_bgcolor;

            graphParas["slider_flow"] = slider_flow.Value.ToString();
            graphParas["flowstate"] = cb_flowstate.IsChecked.ToString();
            graphParas["fontsize"] = cb_fontsize.Text;
            graphParas["fontcolor"] = tb_fontcolor.Background.ToString();
            graphParas["flowratio"] = cb_FlowRatio.Text;
            graphParas["roadcolor0"] = tb_roadColor0.Background.ToString();
            graphParas["roadcolor1"] = tb_roadColor1.Background.ToString();
            graphParas["roadcolor2"] = tb_roadColor2.Background.ToString();
            graphParas["roadcolor3"] = tb_roadColor3.Background == null ? null : tb_roadColor3.Background.ToString();
            graphParas["bgcolor"] = tb_bgcolor.Background.ToString();
        }

        /// <summary>
        /// 鼠标左击事件——颜色选择
        /// 参考：http://msdn.microsoft.com/zh-cn/library/system.windows.forms.colordialog.aspx
        /// </summary>
        /// <param name="sender">TextBlock</param>
        /// <param name="e"></param>
        private void tb_color_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the Windows Forms colour dialog modally; the swatch changes only when it
            // returns OK or Yes.
            ColorDialog cd = new ColorDialog();
            DialogResult result = cd.ShowDialog();
            // One handler serves every swatch, so the chosen colour goes to whichever TextBlock
            // was clicked.
            TextBlock tb = sender as TextBlock;
            if (result == System.Windows.Forms.DialogResult.OK || result == System.Windows.Forms.DialogResult.Yes)
            {
                //将System.Drawing.Color转换为System.Windows.Media.Color
                System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb(cd.Color.R, cd.Color.G, cd.Color.B);
                tb.Background = new SolidColorBrush(color);
            }
            cd.Dispose();
        }

        //应用：保存设置并立即重绘流量图，窗口不关闭
        private void btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            GetNowFlowMap();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching shared state, so edits made since the last Apply are lost
            // while earlier applied ones stay.
            this.Close();
        }

        /// <summary>
        /// Writes the same settings as GetNowFlowMap but does not redraw, so the map keeps its old
        /// look until something redraws it, such as a zoom or move step.
        /// </summary>
        private void btn_Sure_Click(object sender, RoutedEventArgs e)
        {
            Calculate.fontfamily = new FontFamily(cb_fontfamily.Text);
            // double.Parse reads the text in the current culture and throws on text that is not a
            // number, leaving the settings stored before this line in place.
            Calculate.fontsize = double.Parse(cb_fontsize.Text);
            Calculate.fontcolor = tb_fontcolor.Background as SolidColorBrush;
            // The checkbox shows the inverse of flag, matching how Grid_Loaded set it.
            Calculate.flag = !cb_flowstate.IsChecked.Value;
            // Inverse of the load mapping, which sets the slider to scale times 20: a slider value
            // of 10 gives a scale of 0.5.
            Calculate.scale = slider_flow.Value / 20;
            // Always stores four entries, one for each swatch.
            colorList.Clear();
            colorList.Add(tb_roadColor0.Background);
            colorList.Add(tb_roadColor1.Background);
            colorList.Add(tb_roadColor2.Background);
            colorList.Add(tb_roadColor3.Background);
            flowMap_Main.flowMap_bgcolor = tb_bgcolor.Background as SolidColorBrush;
            Calculate.flowRatio = double.Parse(cb_FlowRatio.Text);
            this.Close();
        }

        /// <summary>
        /// Hover shows a 1-pixel grey border on the button; leaving removes it.
        /// </summary>
        private void btn_Sure_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_Sure.BorderThickness = new Thickness(1);
            BrushConverter converter = new BrushConverter();
            btn_Sure.BorderBrush = (System.Windows.Media.Brush)converter.ConvertFromString("#777777");
        }

        private void btn_Cancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Entering Cancel also clears OK's border, so only one button looks highlighted.
            btn_Sure.BorderThickness = new Thickness(0);
            btn_Cancel.BorderThickness = new Thickness(1);
            BrushConverter converter = new BrushConverter();
            btn_Cancel.BorderBrush = (System.Windows.Media.Brush)converter.ConvertFromString("#777777");
        }

        private void btn_Sure_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_Sure.BorderThickness = new Thickness(0);
        }

        private void btn_Cancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btn_Cancel.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Copies the controls into shared state in the same way as OK, then rebuilds the owner's
        /// map at once.
        /// </summary>
        private void GetNowFlowMap()
        {
            Calculate.fontfamily = new FontFamily(cb_fontfamily.Text);
            Calculate.fontsize = double.Parse(cb_fontsize.Text);
            Calculate.fontcolor = tb_fontcolor.Background as SolidColorBrush;
            Calculate.flag = !cb_flowstate.IsChecked.Value;
            Calculate.scale = slider_flow.Value / 20;
            colorList.Clear();
            colorList.Add(tb_roadColor0.Background);
            colorList.Add(tb_roadColor1.Background);
            colorList.Add(tb_roadColor2.Background);
            colorList.Add(tb_roadColor3.Background);
            flowMap_Main.flowMap_bgcolor = tb_bgcolor.Background as SolidColorBrush;
            Calculate.flowRatio = double.Parse(cb_FlowRatio.Text);

            // Needs Owner set to a window that holds a Grid named flowMap; the map is found there
            // by name.
            Window win = this.Owner;
            Grid flowMap = win.FindName("flowMap") as Grid;

            DrawFlowMap dfm = new DrawFlowMap();
            // Passes the current zoom and offsets so the redraw keeps the same view, sized to the
            // grid's current actual size.
            Canvas canvas = dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, flowMap_Main.roadList,
                                                    Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY);
            // The new canvas is built before the old one is removed, and it then becomes the
            // grid's only child.
            flowMap.Children.Clear();
            flowMap.Children.Add(canvas);
        }
    }
}
