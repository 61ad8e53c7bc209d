// Stand-in for the vendor SDK's saved layout document (Layout.xml).
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GarsalinSDK.Controls.Layout
{
    /// <summary>The saved layout: one setting per laid-out element.</summary>
    [XmlRoot("Layout")]
    public class LayoutInfo
    {
        /// <summary>The settings of the laid-out elements.</summary>
        [XmlElement("Setting")]
        public List<LayoutSettingInfo> LayoutSettings { get; set; } = new List<LayoutSettingInfo>();
    }

    /// <summary>The saved layout of one element.</summary>
    public class LayoutSettingInfo
    {
        /// <summary>The format version of the setting.</summary>
        [XmlAttribute]
        public int Version { get; set; }

        /// <summary>The full type name of the element.</summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>True when the element is created by the layout itself.</summary>
        [XmlAttribute]
        public bool AutoGenerates { get; set; }

        /// <summary>True when the element outlives the layout that created it.</summary>
        [XmlAttribute]
        public bool PersistentLife { get; set; }

        /// <summary>The element's own layout data.</summary>
        [XmlAnyElement]
        public XmlElement LayoutSetting { get; set; }
    }
}
