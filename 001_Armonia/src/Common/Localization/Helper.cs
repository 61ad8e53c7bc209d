namespace Armonia.Common.Localization
{
    #region Using Directives

    using System.Resources;

    using GarsalinSDK.Globalization;

    #endregion Using Directives

    /// <summary>
    /// Gives the localization source of the application's common texts.
    /// </summary>
    public static class Helper
    {
        #region Properties

        /// <summary>
        /// Gets the source the <see cref="TextKeysArmoniaCommon"/> keys are read from: Helper.resx, which
        /// holds the English texts, and its satellite culture assemblies.
        /// </summary>
        public static LocalizationSource LocalizationSource { get; } =
            new LocalizationSource(new ResourceManager(typeof(Helper)));

        #endregion Properties
    }
}
