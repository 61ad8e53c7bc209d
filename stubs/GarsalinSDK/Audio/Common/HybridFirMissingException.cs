// Stand-in for the vendor SDK's error raised when a preset needs a hybrid FIR filter the target lacks.
using System;

namespace GarsalinSDK.Audio.Common
{
    /// <summary>A preset needs a hybrid FIR filter that the target does not have.</summary>
    public class HybridFirMissingException : Exception
    {
    }
}
