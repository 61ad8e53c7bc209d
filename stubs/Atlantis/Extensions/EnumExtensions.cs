// Stand-in for the Atlantis library's enum extensions.
using System;
using System.Linq;
using System.Reflection;

namespace Atlantis.Extensions
{
    /// <summary>Extension helpers for enum values.</summary>
    public static class EnumExtensions
    {
        /// <summary>The attribute of type <typeparamref name="T" /> on the enum member, or null.</summary>
        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
        {
            var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();
            return member?.GetCustomAttributes<T>(false).FirstOrDefault();
        }
    }
}
