// Stand-in for the vendor SDK's contract of a handler of caught exceptions.
using System;

namespace GarsalinSDK.Diagnostics.Exceptions
{
    public interface IExceptionHandler
    {
        void SignalHandledException(Exception exception);
    }
}
