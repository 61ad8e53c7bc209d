// Stand-in for the vendor SDK's service locator: hands requests to the application's IoC (Caliburn.Micro's when it is loaded).
using System;
using System.Reflection;

namespace GarsalinSDK.Utilities
{
    public static class PIoC
    {
        /// <summary>
        /// Finds the instance of a service type, by key when one is given. By default it asks
        /// Caliburn.Micro's IoC.GetInstance, read at each call so it follows the bootstrapper.
        /// </summary>
        public static Func<Type, string, object> GetInstance { get; set; } = FromCaliburn();

        public static T Get<T>(string key = null) => (T)GetInstance(typeof(T), key);

        private static Func<Type, string, object> FromCaliburn()
        {
            FieldInfo field = Type.GetType("Caliburn.Micro.IoC, Caliburn.Micro.Core")?.GetField("GetInstance", BindingFlags.Public | BindingFlags.Static);
            return (type, key) => field?.GetValue(null) is Func<Type, string, object> locate ? locate(type, key) : null;
        }
    }
}
