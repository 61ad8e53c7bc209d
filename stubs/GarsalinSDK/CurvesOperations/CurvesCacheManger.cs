// Stand-in for the vendor SDK's cache of computed curves: no curve is computed here, so nothing is cached.
using GarsalinSDK.CurvesOperations.Interfaces;

namespace GarsalinSDK.CurvesOperations
{
    public class CurvesCacheManger
    {
        public static CurvesCacheManger Istance { get; } = new CurvesCacheManger();

        /// <summary>
        /// Drops what is cached for <paramref name="curve"/>; nothing is.
        /// </summary>
        public void Remove(IBaseCurve curve)
        {
        }
    }
}
