// Stand-in for the vendor SDK's service procedures (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Services.Procedures
{
    public static class ServiceProcedures
    {
    }
}
