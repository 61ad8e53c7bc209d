using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Armonia.Tests
{
    /// <summary>
    /// Answers an interface from named values: a property or method gives the value under its
    /// name (a Func&lt;object&gt; value is called for each answer), anything else its type's default.
    /// </summary>
    public class Answers : DispatchProxy
    {
        private Dictionary<string, object> m_values;

        public static T For<T>(params (string name, object value)[] values)
        {
            T proxy = Create<T, Answers>();
            ((Answers)(object)proxy).m_values = values.ToDictionary(x => x.name, x => x.value);
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            if (m_values.TryGetValue(name, out object value))
                return value is Func<object> answer ? answer() : value;
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
