// Stand-in for the vendor SDK's curve contracts.
using System;

namespace GarsalinSDK.CurvesOperations.Interfaces
{
    /// <summary>A frequency response curve.</summary>
    public interface IBaseCurve
    {
    }

    /// <summary>A curve the user added to the project.</summary>
    public interface ICustomCurve : IBaseCurve, IDisposable
    {
    }
}
