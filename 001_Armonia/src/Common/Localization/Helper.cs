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
        /// Gets the source the <see cref="TextKeysArmoniaCommon"/> keys are read from: Helper.resx and
        /// its satellite culture assemblies. The neutral Helper.resx holds no text, so a key without a
        /// translation reads as its own name.
        /// </summary>
        public static LocalizationSource LocalizationSource { get; } =
            new LocalizationSource(new ResourceManager(typeof(Helper)));

        #endregion Properties
    }
}
