namespace Armonia.Common
{
    #region Using Directives

    using System;

    #endregion Using Directives

    /// <summary>
    /// The fixed identifiers of the application's user interface items.
    /// </summary>
    public static class UIGuids
    {
        /// <summary>
        /// Identifiers of the options pane.
        /// </summary>
        public static class Options
        {
            /// <summary>
            /// Identifiers of the options groups; the status bar opens a group by its identifier.
            /// </summary>
            public static class Groups
            {
                /// <summary>The "General" options group.</summary>
                public static readonly Guid General = new Guid("867BDD05-1776-4A65-A1EF-6B56FA844758");

                /// <summary>The "Communication" options group. It is the identifier of the status bar's options item, which opens this group.</summary>
                public static readonly Guid Communication = new Guid("5A79B7F8-384C-4240-9867-D93D2151CF73");

                /// <summary>The "GarsalinArmoniaPlusServerManagement" options group.</summary>
                public static readonly Guid GarsalinArmoniaPlusServerManagement = new Guid("8A6694DB-FA84-4296-B826-AC313FAC1528");

                /// <summary>The "FFMpegDisclaimer" options group.</summary>
                public static readonly Guid FFMpegDisclaimer = new Guid("1E18B317-20BD-4A34-9064-09DAB0310016");

                /// <summary>The "SpeakerMate" options group.</summary>
                public static readonly Guid SpeakerMate = new Guid("C0855690-7AF2-42C5-8428-ADFE512C0F5E");

                /// <summary>The "AccessManager" options group.</summary>
                public static readonly Guid AccessManager = new Guid("9BF58BBB-B96F-4A4A-B3AD-CDBC58678FD1");
            }
        }
    }
}
