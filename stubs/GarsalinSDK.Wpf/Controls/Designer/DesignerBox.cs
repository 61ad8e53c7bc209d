// Stand-in for the vendor SDK's designer box (the workspace area holding placed controls).
using System.Windows;
using System.Windows.Controls;

namespace GarsalinSDK.Controls.Designer
{
    /// <summary>An area of the workspace that holds placed controls.</summary>
    public class DesignerBox : ItemsControl
    {
        /// <summary>
        /// The position of a point of the element in this box. The two flags (relative to the items' host, and
        /// ignoring the scroll offset) give the same result here, where the box has no own panel or scrolling.
        /// </summary>
        public Point GetElementPosition(UIElement element, Point point, bool relativeToItemsHost = false, bool ignoreScroll = false)
        {
            return element.TranslatePoint(point, this);
        }
    }
}
