namespace Armonia.Common
{
    #region Using Directives

    using System.ComponentModel;

    #endregion Using Directives

    /// <summary>
    /// The exit codes of the application, each described for the exit log.
    /// </summary>
    public enum ApplicationExitCodes
    {
        /// <summary>Clean exit.</summary>
        [Description("Normal exit")]
        Success = 0,

        /// <summary>An exception escaped the running application (Startup).</summary>
        [Description("Unhandled application exception")]
        UnhandledApplicationException = 1,

        /// <summary>An exception reached a UI dispatcher (Bootstrapper).</summary>
        [Description("Unhandled dispatcher exception")]
        UnhandledDispatcherException = 2,

        /// <summary>The application object could not be created (Startup).</summary>
        [Description("Application creation error")]
        ApplicationCreationError = 4,

        /// <summary>An exception escaped an audio operation (Bootstrapper).</summary>
        [Description("Unhandled operation exception")]
        UnhandledOperationException = 5,

        /// <summary>An exception reached the application domain (Bootstrapper).</summary>
        [Description("Unhandled application domain exception")]
        UnhandledAppDomainException = 6,

        /// <summary>An exception escaped a drag and drop operation (Bootstrapper).</summary>
        [Description("Unhandled drag and drop exception")]
        UnhandledDragDropException = 7,

        /// <summary>The platform builder could not be set up (Startup).</summary>
        [Description("Platform set-up error")]
        PlatformSetupError = 8,
    }
}
