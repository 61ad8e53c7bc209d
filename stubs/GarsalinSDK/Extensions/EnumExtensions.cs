// Stand-in for the vendor SDK's enum extension helpers.
using System;
using System.ComponentModel;
using System.Reflection;

namespace GarsalinSDK.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's Description attribute, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
