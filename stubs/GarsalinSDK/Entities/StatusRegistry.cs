// Stand-in for the vendor SDK's named values of a saved status node.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GarsalinSDK.Entities
{
    public class StatusRegistry : Dictionary<string, object>
    {
        /// <summary>
        /// Sets <paramref name="value"/> to the value named <paramref name="key"/> when there is one of type
        /// <typeparamref name="T"/> (numbers are converted, values read back from JSON are read as that type); else leaves it as it is and gives false.
        /// </summary>
        public bool TryGetValue<T>(string key, ref T value)
        {
            if (!TryGetValue(key, out object held))
                return false;
            if (held is T typed)
            {
                value = typed;
                return true;
            }
            if (held is JsonElement json)
            {
                try
                {
                    value = json.Deserialize<T>();
                    return true;
                }
                catch (JsonException)
                {
                    return false;
                }
            }
            if (held is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                value = (T)Convert.ChangeType(held, typeof(T));
                return true;
            }
            return false;
        }
    }
}
