/*
 * Assembles the whole flow map into one clipped Canvas. It adds turn paths and arrowheads first,
 * then road labels 15 units off the links, then the per-road flow tables, but only when
 * Calculate.flag is set. 8000 goes in as maxDefineFlow for both turns and tables. Later children
 * draw on top, so tables cover labels and labels cover paths.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;

namespace FlowMap
{
    public class DrawFlowMap:IFlowMap
    {
        //获取flowmap节点
        public Canvas GetFlowMapCanvas(int iWidth, int iHeight, List<RoadInfo> roadList, double scaleX, double scaleY, double offSetX, double offSetY)
        {
            Canvas aCanvas = new Canvas();
            Draw draw = new Draw();
            List<UIElement> aTurnPath = draw.DrawLinkTurn(roadList, iWidth, iHeight, 8000);
            List<TextBox> textList = draw.DrawText(iWidth, iHeight, roadList, 15);
            List<Grid> aFlowTable = draw.DrawFlowTable(roadList, iWidth, iHeight, Calculate.scale, 10, 8000);
            foreach (UIElement aPath in aTurnPath)
            {
                aCanvas.Children.Add(aPath);
            }
            foreach (TextBox aTextbox in textList)
            {
                aCanvas.Children.Add(aTextbox);
            }
            if (Calculate.flag)
            {
                foreach (Grid aGrid in aFlowTable)
                {
                    aCanvas.Children.Add(aGrid);
                }
            }
            TransformGroup transformGroup = new TransformGroup();
            // The inner canvas is scaled about the map centre and then shifted by the offsets. The
            // outer canvas has the map's size and clips whatever the transforms push outside it.
            ScaleTransform scaleTransform = new ScaleTransform(scaleX, scaleY, iWidth / 2, iHeight / 2);
            TranslateTransform translateTransform = new TranslateTransform(offSetX, offSetY);
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(translateTransform);
            aCanvas.RenderTransform = transformGroup;
            Canvas mapShow = new Canvas() { Height = iHeight, Width = iWidth, Children = { aCanvas }, ClipToBounds = true };
            return mapShow;
        }
    }
}
