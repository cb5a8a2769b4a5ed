using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Xml.Serialization;

namespace FlowMap
{
    /// <summary>
    /// Writes the .flw file that flowMap_Main.OpenFile reads back: the roads with their flows and
    /// every drawing setting that OpenFile restores.
    /// </summary>
    class OpenSaveManager
    {
        //保存流量图文件
        public void Save(List<RoadInfo> roadList, string filename)
        {
            // A position with no configured colour, or a null one (three roads, or the settings
            // dialog never confirmed), gets the default that DrawLinkTurn falls back to, because
            // OpenFile converts all four.
            string[] defaultColors = { "#f2592d", "#0068a5", "#ffc500", "#118b0f" };
            string[] roadColors = new string[defaultColors.Length];
            for (int i = 0; i < defaultColors.Length; i++)
            {
                Brush brush = i < GraphManager.colorList.Count ? GraphManager.colorList[i] : null;
                roadColors[i] = brush == null ? defaultColors[i] : brush.ToString();
            }

            Roads roads = new Roads();
            roads.RoadList = roadList;
            roads.Fontfamily = Calculate.fontfamily.ToString();
            roads.Fontsize = Calculate.fontsize;
            roads.Fontcolor = Calculate.fontcolor.ToString();
            roads.Flag = Calculate.flag.ToString();
            roads.Scale = Calculate.scale;
            roads.RoadColor1 = roadColors[0];
            roads.RoadColor2 = roadColors[1];
            roads.RoadColor3 = roadColors[2];
            roads.RoadColor4 = roadColors[3];
            roads.BackgroundColor = flowMap_Main.flowMap_bgcolor.ToString();

            //利用XmlSerializer类写入流量图文件
            XmlSerializer xmlser = new XmlSerializer(typeof(Roads));
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                xmlser.Serialize(fs, roads);
            }
        }
    }
}
