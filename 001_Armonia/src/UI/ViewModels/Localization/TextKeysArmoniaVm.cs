namespace Armonia.UI.ViewModels.Localization
{
    #region Using Directives

    using System.Resources;
    using GarsalinSDK.Globalization;

    #endregion Using Directives

    /// <summary>
    /// The keys of the texts the program's view models show. Each key is named after its entry in
    /// TextKeysArmoniaVm.resx; a key whose name ends in "Format" is a composite format string.
    /// </summary>
    public static class TextKeysArmoniaVm
    {
        /// <summary>Source of the keys: the resources embedded beside this class.</summary>
        public static readonly LocalizationSource LocalizationSource = new LocalizationSource(new ResourceManager(typeof(TextKeysArmoniaVm)));

        #region Keys

        public static readonly TextKey WindowSplashVersionFormat = new TextKey(LocalizationSource, nameof(WindowSplashVersionFormat));
        public static readonly TextKey WindowSplashRevisionFormat = new TextKey(LocalizationSource, nameof(WindowSplashRevisionFormat));
        public static readonly TextKey WindowSplash_ProAudioSuite = new TextKey(LocalizationSource, nameof(WindowSplash_ProAudioSuite));
        public static readonly TextKey WindowSplashDescription = new TextKey(LocalizationSource, nameof(WindowSplashDescription));
        public static readonly TextKey WindowSplashCopyrightSameDateFormat = new TextKey(LocalizationSource, nameof(WindowSplashCopyrightSameDateFormat));
        public static readonly TextKey WindowSplashCopyrightFormat = new TextKey(LocalizationSource, nameof(WindowSplashCopyrightFormat));

        #endregion Keys
    }
}
