// Stand-in for the vendor SDK's localisation service contract.
namespace GarsalinSDK.Globalization.Interfaces
{
    public interface ILocalizationService
    {
    }
}
