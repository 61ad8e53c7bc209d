// Stand-in for the vendor SDK's extended window manager contract.
using System;
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using GarsalinSDK.MVVM.CardedMessageBox;
using GarsalinSDK.MVVM.PromptBox;
using GarsalinSDK.MVVM.SelectPathDialog;
using GarsalinSDK.MVVM.Windows.CardedMessageBox;
using GarsalinSDK.MVVM.Windows.MessageBoxes;

namespace GarsalinSDK.MVVM.Windows.Interfaces
{
    /// <summary>The window manager with the SDK's dialogs: message boxes, path dialogs, prompts and view-model windows.</summary>
    public interface IWindowManagerEx : IWindowManager
    {
        /// <summary>Shows a path dialog over the window of the root view model.</summary>
        SelectedPathDialogResult ShowSelectPathDialog(object rootViewModel, SelectPathDialogOptions options);

        /// <summary>Shows a message box over the window of the root view model.</summary>
        MessageBoxResult ShowMessageBox(object rootViewModel, string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK);

        /// <summary>Shows an advanced message box over the window of the root view model.</summary>
        AdvancedMessageBoxResult ShowAdvancedMessageBox(object rootViewModel, string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK);

        /// <summary>Shows an exception.</summary>
        void ShowExceptionBox(Exception ex, string title = null, string message = null);

        /// <summary>Asks to choose one of the cards, or to confirm when there are none.</summary>
        CardedMessageBoxResult ShowCardedMessageBox(string title, string message, object rootViewModel = null, IEnumerable<CardedMessageBoxCard> cards = null, string confirmText = null, string confirmResult = null, string cancelText = null);

        /// <summary>Asks for a text; null when cancelled.</summary>
        string ShowPromptBox(string message, string title, PromptBoxOptions options);

        /// <summary>Shows the view of a view model in a window; the callback runs when it closes.</summary>
        void ShowViewFromViewModel<T>(object rootViewModel, T viewModel, Action<T> callback = null, object context = null, bool isModal = false);
    }
}
