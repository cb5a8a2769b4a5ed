/*
 * Shows the current flow map in a window and saves it as a PNG. When the window loads, it draws
 * the map from the road list, background colour, zoom and offsets held as statics by flowMap_Main
 * and Calculate, so the picture follows those settings as they stand when the window opens. Saving
 * renders the map area at its current on-screen size into a bitmap and writes it to the chosen
 * file.
 */
namespace FlowMap
{
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// flowMapDisplay.xaml 的交互逻辑：显示当前流量图并保存为图片
    /// </summary>
    public partial class flowMapDisplay : Window
    {
        public flowMapDisplay()
        {
            InitializeComponent();
        }

        //按当前缩放与平移绘制流量图
        private void flowMap_Loaded(object sender, RoutedEventArgs e)
        {
            DrawFlowMap dfm = new DrawFlowMap();
            flowMap.Background = flowMap_Main.flowMap_bgcolor;
            // ActualWidth and ActualHeight are only known once layout has run, which is why
            // drawing waits for Loaded; the same zoom ratio is passed for both axes.
            flowMap.Children.Add(dfm.GetFlowMapCanvas((int)flowMap.ActualWidth, (int)flowMap.ActualHeight, flowMap_Main.roadList,
                                                    Calculate.zoomRatio, Calculate.zoomRatio, Calculate.moveX, Calculate.moveY));
        }

        //保存图片
        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog savefile = new System.Windows.Forms.SaveFileDialog();
            //设置文件类型
            savefile.Filter = "png图片|*.png";
            savefile.RestoreDirectory = true;

            // Nothing is written when the dialog is cancelled.
            if (savefile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                int width = (int)flowMap.ActualWidth;
                int height = (int)flowMap.ActualHeight;
                // The map area is painted through a VisualBrush, so its place in the window does
                // not shift the picture.
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    dc.DrawRectangle(new VisualBrush(flowMap), null, new Rect(0, 0, width, height));
                }
                // At 96 dpi one bitmap pixel matches one device-independent unit, so a 600 by 400
                // map area gives a 600 by 400 PNG.
                RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(drawingVisual);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (FileStream fs = new FileStream(savefile.FileName, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(fs);
                }
            }
        }
    }
}
