namespace Armonia.UI
{
    /// <summary>
    /// Shows the tools of the current window in the status bar.
    /// </summary>
    public delegate void ShowCurrentWindowTools(object viewModel);
}
