namespace Armonia.UI.Shell
{
    using System;

    /// <summary>
    /// Tells when a user of the access manager logs in or out.
    /// </summary>
    public interface ILoginNotifier
    {
        /// <summary>Raised after a valid login.</summary>
        event EventHandler LoginSucceded;

        /// <summary>Raised after a logout.</summary>
        event EventHandler LogoutSucceded;
    }
}
