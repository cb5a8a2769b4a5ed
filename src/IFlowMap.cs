namespace FlowMap
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>
    /// Draws the flow map into a new Canvas. The scale values multiply the drawing on each axis,
    /// and the offsets shift it after scaling.
    /// </summary>
    public interface IFlowMap
    {
        /// <summary>
        /// 绘制流量图
        /// </summary>
        /// <param name="iWidth">流量图绘图区域宽度</param>
        /// <param name="iHeight">流量图绘图区域高度</param>
        /// <param name="roadList">道路流量信息列表</param>
        /// <returns></returns>
        Canvas GetFlowMapCanvas(int iWidth, int iHeight, List<RoadInfo> roadList, double scaleX, double scaleY, double offSetX, double offSetY);
    }
}
