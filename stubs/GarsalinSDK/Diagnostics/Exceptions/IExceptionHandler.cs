// Stand-in for the vendor SDK's contract of a handler of caught exceptions.
namespace GarsalinSDK.Diagnostics.Exceptions
{
    public interface IExceptionHandler
    {
    }
}
