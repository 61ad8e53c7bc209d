// Stand-in for the vendor SDK's size attribute of enum values.
using System;

namespace GarsalinSDK.Graphics.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class WidthHeightAttribute : Attribute
    {
        public double Width { get; }

        public double Height { get; }
    }
}
