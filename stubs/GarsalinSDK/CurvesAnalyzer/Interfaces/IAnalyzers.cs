// Stand-in for the vendor SDK's measurement analyzer contracts.
using System.Collections.Generic;

namespace GarsalinSDK.CurvesAnalyzer.Interfaces
{
    /// <summary>A link to a measurement program that provides curves.</summary>
    public interface ICurvesAnalyzer
    {
        /// <summary>Looks for the measurement program.</summary>
        void Discovery();
    }

    public interface IAnalyzersManager
    {
        IEnumerable<ICurvesAnalyzer> AvailableAnalyzers { get; }

        void RegisterAnalyzer(ICurvesAnalyzer analyzer);
    }

    public interface IProvideCurvesAnalyzersManager
    {
    }

    /// <summary>A host that keeps the user's curves (exported to the composition; no member is called through it).</summary>
    public interface IProvideCustomCurves
    {
    }
}
