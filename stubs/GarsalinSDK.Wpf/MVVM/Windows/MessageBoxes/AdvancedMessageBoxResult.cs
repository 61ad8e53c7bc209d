// Stand-in for the vendor SDK's advanced message box answers.
namespace GarsalinSDK.MVVM.Windows.MessageBoxes
{
    /// <summary>The answer of an advanced message box.</summary>
    public enum AdvancedMessageBoxResult
    {
        /// <summary>No answer (closed).</summary>
        None,

        /// <summary>OK.</summary>
        OK,

        /// <summary>Yes.</summary>
        Yes,

        /// <summary>No.</summary>
        No,

        /// <summary>Cancel.</summary>
        Cancel
    }
}
