// Stand-in for the vendor SDK's localisation domains (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Globalization.Domains
{
    public static class LocalizationDomains
    {
    }
}
