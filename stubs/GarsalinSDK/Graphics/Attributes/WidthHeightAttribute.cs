// Stand-in for the vendor SDK's size attribute of enum values.
using System;

namespace GarsalinSDK.Graphics.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class WidthHeightAttribute : Attribute
    {
        public WidthHeightAttribute(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
