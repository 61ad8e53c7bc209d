// Stand-in for the vendor SDK's measurement program links: plain stand-ins that find no program.
using GarsalinSDK.CurvesAnalyzer.Interfaces;

namespace GarsalinSDK.CurvesAnalyzer
{
    public abstract class CurvesAnalyzerBase : ICurvesAnalyzer
    {
        public void Discovery()
        {
        }
    }
}

namespace GarsalinSDK.CurvesAnalyzer.Smaart.V4.Analyzers
{
    public class SapiSuiteV4CurvesAnalyzer : CurvesAnalyzerBase
    {
    }

    public class SapiSPLV4CurvesAnalyzer : CurvesAnalyzerBase
    {
    }

    public class SapiLEV4CurvesAnalyzer : CurvesAnalyzerBase
    {
    }

    public class SapiRTV4CurvesAnalyzer : CurvesAnalyzerBase
    {
    }
}

namespace GarsalinSDK.SmaartProtocol.Sapi
{
    public class SapiCurvesAnalyzer : CurvesAnalyzer.CurvesAnalyzerBase
    {
    }
}

namespace GarsalinSDK.SmaartProtocol.Dapi
{
    public class DapiCurvesAnalyzer : CurvesAnalyzer.CurvesAnalyzerBase
    {
    }
}
