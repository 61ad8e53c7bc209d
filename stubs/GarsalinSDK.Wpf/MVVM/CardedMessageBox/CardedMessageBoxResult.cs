// Stand-in for the vendor SDK's carded message box answer.
namespace GarsalinSDK.MVVM.CardedMessageBox
{
    /// <summary>The answer of a carded message box: cancelled, or the result of the chosen card or confirmation.</summary>
    public class CardedMessageBoxResult
    {
        /// <summary>Creates the answer.</summary>
        public CardedMessageBoxResult(bool canceled, string result)
        {
            Canceled = canceled;
            Result = result;
        }

        /// <summary>True when the box was cancelled.</summary>
        public bool Canceled { get; }

        /// <summary>The chosen result.</summary>
        public string Result { get; }
    }
}
