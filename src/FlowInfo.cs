/*
 * Plain data classes that XmlSerializer reads a junction description into. A Roads root holds
 * "road" elements, each RoadInfo holds "Flows" elements, and each Flows holds "Flow" elements of
 * FlowInfo. Every class has a public parameterless constructor, which XmlSerializer needs. Roads
 * also carries display settings: font values, scale, flag and colours. The drawing code reads only
 * the first Flows set of each road and matches flows to roads by id.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FlowMap
{
    //定义流量类
    public class FlowInfo
    {
        private int flowValue;

        /// <summary>
        /// StartId and EndId are compared with RoadInfo.RoadId to find the entry road and the exit
        /// road of the flow.
        /// </summary>
        private string startId;

        private string endId;

        /// <summary>
        /// The drawing code maps 0 to 3 to turn, left, straight and right icons. Any other value
        /// fails when the flow table is built for a non-zero flow.
        /// </summary>
        private int turnShow;

        //流量
        public int FlowValue
        {
            get { return flowValue; }
            set { flowValue = value; }
        }

        //转向起点
        public string StartId
        {
            get { return startId; }
            set { startId = value; }
        }

        //转向终点
        public string EndId
        {
            get { return endId; }
            set { endId = value; }
        }

        //表图显示转向
        public int TurnShow
        {
            get { return turnShow; }
            set { turnShow = value; }
        }

        public FlowInfo(int iflow,string startid,string endid,int turnshow)
        {
            flowValue = iflow;
            startId = startid;
            endId = endid;
            turnShow = turnshow;
        }

        /// <summary>
        /// XmlSerializer creates the object through this constructor and then sets the properties.
        /// </summary>
        public FlowInfo()
        {

        }
    }

    //定义流量集类
    public class Flows
    {
        /// <summary>
        /// Starts empty, so a new Flows has a usable FlowList until it is replaced.
        /// </summary>
        private List<FlowInfo> flowList = new List<FlowInfo>();

        //流量集合
        [System.Xml.Serialization.XmlElement(ElementName = "Flow")]
        public List<FlowInfo> FlowList
        {
            get { return flowList; }
            set { flowList = value; }
        }
    }

    public class RoadInfo
    {
        private string roadId;

        private string roadName;

        private int roadDir;

        private List<Flows> flowsList;

        //进口道编号
        public string RoadId
        {
            get { return roadId; }
            set { roadId = value; }
        }

        //进口道名称
        public string RoadName
        {
            get { return roadName; }
            set { roadName = value; }
        }

        //进口道方向
        public int RoadDir
        {
            get { return roadDir; }
            set { roadDir = value; }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "Flows")]
        //流量属性
        public List<Flows> FlowsList
        {
            get { return flowsList; }
            set { flowsList = value; }
        }

        /// <summary>
        /// FlowsList starts empty, but the drawing code reads FlowsList[0], so at least one Flows
        /// must be added before drawing.
        /// </summary>
        public RoadInfo(string roadid,string roadname ,int roaddir)
        {
            roadId = roadid;
            roadName = roadname;
            roadDir = roaddir;
            flowsList = new List<Flows>();
        }

        /// <summary>
        /// FlowsList stays null until XmlSerializer or a caller sets it.
        /// </summary>
        public RoadInfo()
        {

        }
    }

    //定义进口道类
    public class Roads
    {
        /// <summary>
        /// Starts empty, so a Roads built in code has a usable list before any road is added.
        /// </summary>
        private List<RoadInfo> roadList = new List<RoadInfo>();

        public Roads()
        {

        }


        //进口道list
        [System.Xml.Serialization.XmlElement(ElementName = "road")]
        public List<RoadInfo> RoadList
        {
            get { return roadList; }
            set { roadList = value; }
        }
        private double fontsize;
        [System.Xml.Serialization.XmlElement(ElementName = "fontsize")]
        public double Fontsize
        {
            get { return fontsize; }
            set { fontsize = value; }
        }
        private string fontfamily;
        [System.Xml.Serialization.XmlElement(ElementName = "fontfamily")]
        public string Fontfamily
        {
            get { return fontfamily; }
            set { fontfamily = value; }
        }
        private string fontcolor;
        [System.Xml.Serialization.XmlElement(ElementName = "fontcolor")]
        public string Fontcolor
        {
            get { return fontcolor; }
            set { fontcolor = value; }
        }
        private double scale;
        [System.Xml.Serialization.XmlElement(ElementName = "scale")]
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        /// <summary>
        /// Flag and the colour settings are kept here as strings, not as booleans or brushes.
        /// </summary>
        private string flag;
        [System.Xml.Serialization.XmlElement(ElementName = "flag")]
        public string Flag
        {
            get { return flag; }
            set { flag = value; }
        }
        private string roadColor1;
        [System.Xml.Serialization.XmlElement(ElementName = "roadColor1")]
        public string RoadColor1
        {
            get { return roadColor1; }
            set { roadColor1 = value; }
        }
        private string roadColor2;
        [System.Xml.Serialization.XmlElement(ElementName = "roadColor2")]
        public string RoadColor2
        {
            get { return roadColor2; }
            set { roadColor2 = value; }
        }
        private string roadColor3;
        [System.Xml.Serialization.XmlElement(ElementName = "roadColor3")]
        public string RoadColor3
        {
            get { return roadColor3; }
            set { roadColor3 = value; }
        }
        private string roadColor4;
        [System.Xml.Serialization.XmlElement(ElementName = "roadColor4")]
        public string RoadColor4
        {
            get { return roadColor4; }
            set { roadColor4 = value; }
        }
        private string backgroundColor;
        [System.Xml.Serialization.XmlElement(ElementName = "backgroundColor")]
        public string BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }
    }
}
