namespace Armonia.UI.Views.Localization
{
    #region Using Directives

    using System.Resources;
    using GarsalinSDK.Globalization;

    #endregion Using Directives

    /// <summary>
    /// The keys of the texts the program's views show. Each key is named after its entry in
    /// TextKeysArmoniaViews.resx; a key whose name ends in "Format" is a composite format string.
    /// </summary>
    public static class TextKeysArmoniaViews
    {
        /// <summary>Source of the keys: the resources embedded beside this class.</summary>
        public static readonly LocalizationSource LocalizationSource = new LocalizationSource(new ResourceManager(typeof(TextKeysArmoniaViews)));

        #region Keys

        public static readonly TextKey AboutBox_AboutArmonia = new TextKey(LocalizationSource, nameof(AboutBox_AboutArmonia));

        #endregion Keys
    }
}
