// Stand-in for the vendor SDK's wireless chip wrapper (namespace imported by a test). Plain stand-in.
namespace GarsalinSDK.Wrapper.Qualcomm
{
    public class QualcommWirelessManager
    {
    }
}
