// Stand-in for the vendor SDK's type extension helpers.
using System;
using System.Reflection;

namespace GarsalinSDK.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// A value read from the type's <typeparamref name="TAttribute"/>, or the default when it has none.
        /// </summary>
        public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> selector) where TAttribute : Attribute
        {
            TAttribute attribute = type.GetCustomAttribute<TAttribute>();
            return attribute == null ? default : selector(attribute);
        }
    }
}
