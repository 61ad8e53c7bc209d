// Stand-in for the vendor SDK's cache of computed curves.
using System.Collections.Concurrent;
using GarsalinSDK.CurvesOperations.Interfaces;

namespace GarsalinSDK.CurvesOperations
{
    public class CurvesCacheManger
    {
        private readonly ConcurrentDictionary<IBaseCurve, object> m_cache = new ConcurrentDictionary<IBaseCurve, object>();

        public static CurvesCacheManger Istance { get; } = new CurvesCacheManger();

        /// <summary>
        /// Drops what is cached for <paramref name="curve"/>.
        /// </summary>
        public void Remove(IBaseCurve curve)
        {
            m_cache.TryRemove(curve, out _);
        }
    }
}
