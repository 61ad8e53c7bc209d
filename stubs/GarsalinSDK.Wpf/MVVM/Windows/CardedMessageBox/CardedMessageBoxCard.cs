// Stand-in for the vendor SDK's carded message box choice.
namespace GarsalinSDK.MVVM.Windows.CardedMessageBox
{
    /// <summary>
    /// One choice of a carded message box: title, image, description and the result it gives. The image and its size
    /// are not shown by the stand-in's plain message box.
    /// </summary>
    public class CardedMessageBoxCard
    {
        /// <summary>Creates the choice.</summary>
        public CardedMessageBoxCard(string title, object image, string description, string result, object imageSize)
        {
            Title = title;
            Description = description;
            Result = result;
        }

        /// <summary>The choice title.</summary>
        public string Title { get; }

        /// <summary>The choice description.</summary>
        public string Description { get; }

        /// <summary>The result the choice gives.</summary>
        public string Result { get; }
    }
}
