// Stand-in for the vendor SDK's culture host contract.
using System;
using System.Globalization;
using GarsalinSDK.ComponentModel;

namespace GarsalinSDK.Globalization.Interfaces
{
    public interface ICultureHost
    {
        event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged;


        CultureInfo DefaultCulture { get; }

        CultureInfo Culture { get; set; }
    }
}
