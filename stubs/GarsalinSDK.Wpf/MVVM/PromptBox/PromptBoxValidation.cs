// Stand-in for the vendor SDK's prompt box validation outcome.
namespace GarsalinSDK.MVVM.PromptBox
{
    /// <summary>Whether a typed value is accepted.</summary>
    public enum PromptBoxValidation
    {
        /// <summary>The value is accepted.</summary>
        Valid,

        /// <summary>The value is refused.</summary>
        Invalid
    }
}
