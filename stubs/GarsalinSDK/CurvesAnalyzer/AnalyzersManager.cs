// Stand-in for the vendor SDK's list of measurement analyzers.
using System.Collections.Generic;
using GarsalinSDK.CurvesAnalyzer.Interfaces;

namespace GarsalinSDK.CurvesAnalyzer
{
    public class AnalyzersManager : IAnalyzersManager
    {
        private readonly List<ICurvesAnalyzer> m_analyzers = new List<ICurvesAnalyzer>();

        public IEnumerable<ICurvesAnalyzer> AvailableAnalyzers
        {
            get
            {
                lock (m_analyzers)
                    return m_analyzers.ToArray();
            }
        }

        public void RegisterAnalyzer(ICurvesAnalyzer analyzer)
        {
            lock (m_analyzers)
                m_analyzers.Add(analyzer);
        }
    }
}
