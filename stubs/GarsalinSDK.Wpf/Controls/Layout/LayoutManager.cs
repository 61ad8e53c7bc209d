// Stand-in for the vendor SDK's layout manager (plain stand-in: the docking layout system is not here, so layouts
// are written empty and read without effect).
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GarsalinSDK.Controls.Layout
{
    /// <summary>Saves and restores the layout of the laid-out elements.</summary>
    public static class LayoutManager
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(LayoutInfo));

        /// <summary>Forgets every laid-out element.</summary>
        public static void ClearAll()
        {
        }

        /// <summary>Writes the layout (no element is laid out here, so the layout is empty).</summary>
        public static void Serialize(XmlWriter writer, bool includeAll)
        {
            s_serializer.Serialize(writer, new LayoutInfo());
        }

        /// <summary>Writes the layout under a name (no element is laid out here, so the layout is empty).</summary>
        public static void Serialize(XmlWriter writer, string name, bool includeAll)
        {
            Serialize(writer, includeAll);
        }

        /// <summary>Reads a layout; there are no elements here to apply it to.</summary>
        public static void Deserialize(XmlReader reader)
        {
            s_serializer.Deserialize(reader);
        }

        /// <summary>
        /// Reads a layout giving its elements new ids and fitting them to the widths; returns the map from old to new
        /// ids, empty here where no element is created.
        /// </summary>
        public static Dictionary<string, string> DeserializeChangingLayoutIds(XmlReader reader, IDictionary<string, double> widths, string layoutName = null, IDictionary<string, string> knownIds = null)
        {
            Deserialize(reader);
            return new Dictionary<string, string>();
        }
    }
}
