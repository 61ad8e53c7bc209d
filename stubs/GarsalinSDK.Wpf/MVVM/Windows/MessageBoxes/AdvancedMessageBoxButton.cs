// Stand-in for the vendor SDK's advanced message box buttons.
namespace GarsalinSDK.MVVM.Windows.MessageBoxes
{
    /// <summary>The buttons of an advanced message box.</summary>
    public enum AdvancedMessageBoxButton
    {
        /// <summary>OK.</summary>
        OK,

        /// <summary>Yes and No.</summary>
        YesNo,

        /// <summary>Yes, No and Cancel.</summary>
        YesNoCancel
    }
}
