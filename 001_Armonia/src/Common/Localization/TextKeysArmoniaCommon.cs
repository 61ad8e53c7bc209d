/*
 * Defines the application's common text keys as static fields, each built by the private Key
 * method from its own field name and the shared Helper.LocalizationSource, so a field's identifier
 * is also the name of the resource entry it reads. All 127 fields are initialized together, in
 * textual order, when the class is first used. The source they share is Helper's single static
 * instance, which exists no later than the first call to Key.
 */
namespace Armonia.Common.Localization
{
    #region Using Directives

    using GarsalinSDK.Globalization;

    #endregion Using Directives

    /// <summary>
    /// The keys of the application's common texts. Each key is named after its resource entry and is
    /// read from <see cref="Helper.LocalizationSource"/>; a key whose name ends in "Format" is a
    /// composite format string.
    /// </summary>
    public static class TextKeysArmoniaCommon
    {
        #region Keys

        /// <summary>
        /// Fields are kept in ordinal, case-sensitive order of their names, where uppercase sorts
        /// before lowercase: that is why LoadSystemStatusFailsTitle comes before LoadedFileFormat
        /// and TEXT_CheckConnection before TableWindowOptionsAudioConverter. This first key has the
        /// same name as the ApplicationExitCodes member ApplicationCreationError, but the two are
        /// separate values.
        /// </summary>
        public static readonly TextKey ApplicationCreationError = Key(nameof(ApplicationCreationError));
        public static readonly TextKey AutoUpdateAborting = Key(nameof(AutoUpdateAborting));
        public static readonly TextKey AutoUpdateStarting = Key(nameof(AutoUpdateStarting));
        /// <summary>
        /// The export, import and load keys in this group end in Format, so their text is a
        /// composite format. If the text holds a placeholder index that the caller gives no
        /// argument for, composite formatting throws a FormatException, so the entry's text and
        /// every caller's arguments have to agree.
        /// </summary>
        public static readonly TextKey CannotExportFileFormat = Key(nameof(CannotExportFileFormat));
        public static readonly TextKey CannotImportFileFormat = Key(nameof(CannotImportFileFormat));
        /// <summary>
        /// Loading has a plain, a NoConnection and a NotFound variant, and LoadFileFailed further
        /// down repeats the same three. Each variant is its own entry, so adding one needs a new
        /// field here plus an entry with exactly that name in Helper.resx. A culture assembly
        /// without the entry falls back to the English text through ResourceManager's culture
        /// fallback.
        /// </summary>
        public static readonly TextKey CannotLoadFileFormat = Key(nameof(CannotLoadFileFormat));
        public static readonly TextKey CannotLoadFileNoConnectionFormat = Key(nameof(CannotLoadFileNoConnectionFormat));
        public static readonly TextKey CannotLoadFileNotFoundFormat = Key(nameof(CannotLoadFileNotFoundFormat));
        /// <summary>
        /// The override keys form a set of their own: three start with CannotOverride, and two more
        /// come later under ConfirmOverride and OverrideSettingsLock.
        /// </summary>
        public static readonly TextKey CannotOverrideAssignedToGroupSettings = Key(nameof(CannotOverrideAssignedToGroupSettings));
        public static readonly TextKey CannotOverrideSettingsExclamation = Key(nameof(CannotOverrideSettingsExclamation));
        public static readonly TextKey CannotOverrideSettingsFormat = Key(nameof(CannotOverrideSettingsFormat));
        /// <summary>
        /// Because the key is taken from nameof, this identifier's exact spelling is the spelling
        /// of the resource entry. Renaming only the field, or only the entry, leaves the key with
        /// no matching entry. The same holds for OverrideSettingsLockWilStoreQuestion and the
        /// PackageInstallationSucceded keys.
        /// </summary>
        public static readonly TextKey CannotOvverrideFromToACustomModel = Key(nameof(CannotOvverrideFromToACustomModel));
        public static readonly TextKey CannotSaveFileFormat = Key(nameof(CannotSaveFileFormat));
        /// <summary>
        /// Question keys such as this one have no Format suffix, while several Confirm keys nearby
        /// do, such as ConfirmInstallPackageFormat, ConfirmOpenFileFormat and the two ConfirmRemove
        /// formats. Only the Format keys are marked by the naming rule as taking arguments.
        /// </summary>
        public static readonly TextKey ChangeAudioSystemQuestion = Key(nameof(ChangeAudioSystemQuestion));
        public static readonly TextKey ClearingSystem = Key(nameof(ClearingSystem));
        public static readonly TextKey ConfirmApplicationExit = Key(nameof(ConfirmApplicationExit));
        public static readonly TextKey ConfirmCurrentAudioSystemSaveBeforeChange = Key(nameof(ConfirmCurrentAudioSystemSaveBeforeChange));
        public static readonly TextKey ConfirmInstallPackageFormat = Key(nameof(ConfirmInstallPackageFormat));
        public static readonly TextKey ConfirmNewSystem = Key(nameof(ConfirmNewSystem));
        public static readonly TextKey ConfirmOpenFileFormat = Key(nameof(ConfirmOpenFileFormat));
        public static readonly TextKey ConfirmOverrideSettingsLockWillStore = Key(nameof(ConfirmOverrideSettingsLockWillStore));
        /// <summary>
        /// The single and multiple removal keys are separate format entries, each with its own
        /// text. Choosing between them for a given count of entities is left to the caller, since
        /// no key here depends on a number.
        /// </summary>
        public static readonly TextKey ConfirmRemoveMultipleEntitiesFormat = Key(nameof(ConfirmRemoveMultipleEntitiesFormat));
        public static readonly TextKey ConfirmRemoveSingleEntityFormat = Key(nameof(ConfirmRemoveSingleEntityFormat));
        /// <summary>
        /// As a format, the layout of the copied name is set wholly by the entry's text. The caller
        /// supplies only the arguments.
        /// </summary>
        public static readonly TextKey CopiedNameFormat = Key(nameof(CopiedNameFormat));
        public static readonly TextKey CrashDumpFileExistsMessage = Key(nameof(CrashDumpFileExistsMessage));
        public static readonly TextKey CreateNewSystemQuestion = Key(nameof(CreateNewSystemQuestion));
        /// <summary>
        /// The three DesynchAction keys are separate entries. A culture can therefore translate one
        /// of them and fall back to English for another without any effect on the rest.
        /// </summary>
        public static readonly TextKey DesynchActionAskUser = Key(nameof(DesynchActionAskUser));
        public static readonly TextKey DesynchActionForcefully = Key(nameof(DesynchActionForcefully));
        public static readonly TextKey DesynchActionForcefullyRead = Key(nameof(DesynchActionForcefullyRead));
        /// <summary>
        /// The Download keys include a separate Title entry, DownloadFailedTitle, apart from the
        /// DownloadFailed message. Changing one entry's text does not change the other.
        /// </summary>
        public static readonly TextKey DownloadCompleted = Key(nameof(DownloadCompleted));
        public static readonly TextKey DownloadFailed = Key(nameof(DownloadFailed));
        public static readonly TextKey DownloadFailedTitle = Key(nameof(DownloadFailedTitle));
        public static readonly TextKey DownloadingFile = Key(nameof(DownloadingFile));
        /// <summary>
        /// EasySwap is plain text, while its Failed and Success variants are formats, so only those
        /// two take arguments from the caller.
        /// </summary>
        public static readonly TextKey EasySwap = Key(nameof(EasySwap));
        public static readonly TextKey EasySwapFailedFormat = Key(nameof(EasySwapFailedFormat));
        public static readonly TextKey EasySwapSuccessFormat = Key(nameof(EasySwapSuccessFormat));
        public static readonly TextKey EmptyText = Key(nameof(EmptyText));
        public static readonly TextKey ExitQuestion = Key(nameof(ExitQuestion));
        public static readonly TextKey ForcedChangeDanteMsgFormat = Key(nameof(ForcedChangeDanteMsgFormat));
        public static readonly TextKey HybridFIRMissing = Key(nameof(HybridFIRMissing));
        public static readonly TextKey InstallPackageQuestion = Key(nameof(InstallPackageQuestion));
        /// <summary>
        /// LoadFailedExclamation, SaveFailedExclamation and RealignFailedExclamation follow one
        /// naming pattern. Each is still its own entry, found only through its exact name.
        /// </summary>
        public static readonly TextKey LoadFailedExclamation = Key(nameof(LoadFailedExclamation));
        public static readonly TextKey LoadFileFailedFormat = Key(nameof(LoadFileFailedFormat));
        public static readonly TextKey LoadFileFailedNoConnectionFormat = Key(nameof(LoadFileFailedNoConnectionFormat));
        public static readonly TextKey LoadFileFailedNotFoundFormat = Key(nameof(LoadFileFailedNotFoundFormat));
        /// <summary>
        /// This Format entry and the Title entry that follows are separate keys, read from the same
        /// source.
        /// </summary>
        public static readonly TextKey LoadSystemStatusFailsFormat = Key(nameof(LoadSystemStatusFailsFormat));
        public static readonly TextKey LoadSystemStatusFailsTitle = Key(nameof(LoadSystemStatusFailsTitle));
        public static readonly TextKey LoadedFileFormat = Key(nameof(LoadedFileFormat));
        public static readonly TextKey LoadingElement = Key(nameof(LoadingElement));
        public static readonly TextKey LoadingFileFormat = Key(nameof(LoadingFileFormat));
        /// <summary>
        /// These twelve Menu keys, MenuBrowseAutosaves through MenuViewsHosts, stay together
        /// because they share the prefix under ordinal sorting. A new Menu key sorts into this
        /// group.
        /// </summary>
        public static readonly TextKey MenuBrowseAutosaves = Key(nameof(MenuBrowseAutosaves));
        public static readonly TextKey MenuBulkEditExport = Key(nameof(MenuBulkEditExport));
        public static readonly TextKey MenuBulkEditImport = Key(nameof(MenuBulkEditImport));
        public static readonly TextKey MenuConvertToInstallSystem = Key(nameof(MenuConvertToInstallSystem));
        public static readonly TextKey MenuMoveToCloud = Key(nameof(MenuMoveToCloud));
        public static readonly TextKey MenuNewProject = Key(nameof(MenuNewProject));
        public static readonly TextKey MenuProjectVersions = Key(nameof(MenuProjectVersions));
        public static readonly TextKey MenuSaveProject = Key(nameof(MenuSaveProject));
        public static readonly TextKey MenuSaveProjectAs = Key(nameof(MenuSaveProjectAs));
        public static readonly TextKey MenuSaveTemplateAs = Key(nameof(MenuSaveTemplateAs));
        public static readonly TextKey MenuShareProject = Key(nameof(MenuShareProject));
        public static readonly TextKey MenuViewsHosts = Key(nameof(MenuViewsHosts));
        public static readonly TextKey NetworkAddressDetails = Key(nameof(NetworkAddressDetails));
        public static readonly TextKey NetworkAddressNotReachable = Key(nameof(NetworkAddressNotReachable));
        public static readonly TextKey NoTitle = Key(nameof(NoTitle));
        public static readonly TextKey OpenFileQuestion = Key(nameof(OpenFileQuestion));
        public static readonly TextKey OverrideSettingsLockWilStoreQuestion = Key(nameof(OverrideSettingsLockWilStoreQuestion));
        public static readonly TextKey PackageInstallationFailedMessage = Key(nameof(PackageInstallationFailedMessage));
        public static readonly TextKey PackageInstallationFailedTitle = Key(nameof(PackageInstallationFailedTitle));
        public static readonly TextKey PackageInstallationSuccededMessage = Key(nameof(PackageInstallationSuccededMessage));
        public static readonly TextKey PackageInstallationSuccededRestart = Key(nameof(PackageInstallationSuccededRestart));
        public static readonly TextKey PackageInstallationSuccededTitle = Key(nameof(PackageInstallationSuccededTitle));
        /// <summary>
        /// PluginActivatedFormat and PluginFoundFormat are formats. The WindowSplashPlugins keys
        /// near the end are separate entries with no Format suffix.
        /// </summary>
        public static readonly TextKey PluginActivatedFormat = Key(nameof(PluginActivatedFormat));
        public static readonly TextKey PluginFoundFormat = Key(nameof(PluginFoundFormat));
        public static readonly TextKey PresetLockedAndCantBeStored = Key(nameof(PresetLockedAndCantBeStored));
        public static readonly TextKey ProjectHasBeenSavedInCloud = Key(nameof(ProjectHasBeenSavedInCloud));
        public static readonly TextKey ProjectHasBeenSavedInLocal = Key(nameof(ProjectHasBeenSavedInLocal));
        public static readonly TextKey ProjectHasntBeenSavedInCloud = Key(nameof(ProjectHasntBeenSavedInCloud));
        public static readonly TextKey ProjectSavedInCloud = Key(nameof(ProjectSavedInCloud));
        public static readonly TextKey RealignCurrentStateUsingExpectedQuestion = Key(nameof(RealignCurrentStateUsingExpectedQuestion));
        public static readonly TextKey RealignFailedExclamation = Key(nameof(RealignFailedExclamation));
        public static readonly TextKey RealignFailedRetryQuestion = Key(nameof(RealignFailedRetryQuestion));
        public static readonly TextKey RemoveMultipleEntitiesQuestion = Key(nameof(RemoveMultipleEntitiesQuestion));
        public static readonly TextKey RemoveSingleEntityQuestion = Key(nameof(RemoveSingleEntityQuestion));
        public static readonly TextKey SaveFailedExclamation = Key(nameof(SaveFailedExclamation));
        public static readonly TextKey SaveFileFailedFormat = Key(nameof(SaveFileFailedFormat));
        public static readonly TextKey SavedFileFormat = Key(nameof(SavedFileFormat));
        public static readonly TextKey SavingElement = Key(nameof(SavingElement));
        public static readonly TextKey SavingFileFormat = Key(nameof(SavingFileFormat));
        /// <summary>
        /// SystemBusyErrorTitle sorts ahead of the SystemDeployError group because 'B' comes before
        /// 'D' in ordinal order.
        /// </summary>
        public static readonly TextKey SystemBusyErrorTitle = Key(nameof(SystemBusyErrorTitle));
        /// <summary>
        /// The thirteen SystemDeployError keys run through ZonesNotAssigned. Only the two ending in
        /// AssignedToManyGPIFormat are formats; the rest are plain texts.
        /// </summary>
        public static readonly TextKey SystemDeployErrorControlsNotAssigned = Key(nameof(SystemDeployErrorControlsNotAssigned));
        public static readonly TextKey SystemDeployErrorEntitiesNotLinked = Key(nameof(SystemDeployErrorEntitiesNotLinked));
        public static readonly TextKey SystemDeployErrorEntitiesNotSameSubNetOrInterface = Key(nameof(SystemDeployErrorEntitiesNotSameSubNetOrInterface));
        public static readonly TextKey SystemDeployErrorEntitiesOffline = Key(nameof(SystemDeployErrorEntitiesOffline));
        public static readonly TextKey SystemDeployErrorNoEntities = Key(nameof(SystemDeployErrorNoEntities));
        public static readonly TextKey SystemDeployErrorNoZones = Key(nameof(SystemDeployErrorNoZones));
        public static readonly TextKey SystemDeployErrorSourceNotConfigured = Key(nameof(SystemDeployErrorSourceNotConfigured));
        public static readonly TextKey SystemDeployErrorSpeakerNotLinked = Key(nameof(SystemDeployErrorSpeakerNotLinked));
        public static readonly TextKey SystemDeployErrorSubZoneAssignedToManyGPIFormat = Key(nameof(SystemDeployErrorSubZoneAssignedToManyGPIFormat));
        public static readonly TextKey SystemDeployErrorSubZonesNotAssigned = Key(nameof(SystemDeployErrorSubZonesNotAssigned));
        public static readonly TextKey SystemDeployErrorWMTouchNotConfigured = Key(nameof(SystemDeployErrorWMTouchNotConfigured));
        public static readonly TextKey SystemDeployErrorZoneAssignedToManyGPIFormat = Key(nameof(SystemDeployErrorZoneAssignedToManyGPIFormat));
        public static readonly TextKey SystemDeployErrorZonesNotAssigned = Key(nameof(SystemDeployErrorZonesNotAssigned));
        /// <summary>
        /// The SystemDeployed keys come after every SystemDeployError key because lowercase 'e'
        /// sorts after uppercase 'E' in ordinal order.
        /// </summary>
        public static readonly TextKey SystemDeployedForceEmulationQuestion = Key(nameof(SystemDeployedForceEmulationQuestion));
        public static readonly TextKey SystemDeployedReadWriteQuestion = Key(nameof(SystemDeployedReadWriteQuestion));
        public static readonly TextKey SystemDeployedReceiveDescription = Key(nameof(SystemDeployedReceiveDescription));
        public static readonly TextKey SystemDeployedSendDescription = Key(nameof(SystemDeployedSendDescription));
        public static readonly TextKey SystemDeployedWriteQuestion = Key(nameof(SystemDeployedWriteQuestion));
        /// <summary>
        /// The TEXT_ prefix is part of the entry name itself, so it has to stay in the identifier
        /// for the lookup to match.
        /// </summary>
        public static readonly TextKey TEXT_CheckConnection = Key(nameof(TEXT_CheckConnection));
        public static readonly TextKey TableWindowOptionsAudioConverter = Key(nameof(TableWindowOptionsAudioConverter));
        public static readonly TextKey TableWindowOptionsGarsalinArmoniaPlusServer = Key(nameof(TableWindowOptionsGarsalinArmoniaPlusServer));
        public static readonly TextKey TypeTemplateName = Key(nameof(TypeTemplateName));
        public static readonly TextKey TypedTemplateNameAlreadyExists = Key(nameof(TypedTemplateNameAlreadyExists));
        /// <summary>
        /// Four of these five keys end in Format and otherwise share their names with the
        /// ApplicationExitCodes members UnhandledAppDomainException, UnhandledDispatcherException,
        /// UnhandledDragDropException and UnhandledOperationException.
        /// UnhandledApplicationException has no suffix and so is not marked as a format.
        /// </summary>
        public static readonly TextKey UnhandledAppDomainExceptionFormat = Key(nameof(UnhandledAppDomainExceptionFormat));
        public static readonly TextKey UnhandledApplicationException = Key(nameof(UnhandledApplicationException));
        public static readonly TextKey UnhandledDispatcherExceptionFormat = Key(nameof(UnhandledDispatcherExceptionFormat));
        public static readonly TextKey UnhandledDragDropExceptionFormat = Key(nameof(UnhandledDragDropExceptionFormat));
        public static readonly TextKey UnhandledOperationExceptionFormat = Key(nameof(UnhandledOperationExceptionFormat));
        /// <summary>
        /// UnzipData and ZipData end up far apart only because the list is sorted by name.
        /// </summary>
        public static readonly TextKey UnzipData = Key(nameof(UnzipData));
        public static readonly TextKey WarningOldFile = Key(nameof(WarningOldFile));
        public static readonly TextKey WindowOptionsAccessManagerTabTitle = Key(nameof(WindowOptionsAccessManagerTabTitle));
        public static readonly TextKey WindowOptionsCommunicationTabTitle = Key(nameof(WindowOptionsCommunicationTabTitle));
        public static readonly TextKey WindowOptionsUserManagement = Key(nameof(WindowOptionsUserManagement));
        public static readonly TextKey WindowSplashPluginsLoaded = Key(nameof(WindowSplashPluginsLoaded));
        public static readonly TextKey WindowSplashPluginsLoading = Key(nameof(WindowSplashPluginsLoading));
        public static readonly TextKey YouAreOffline = Key(nameof(YouAreOffline));
        public static readonly TextKey ZipData = Key(nameof(ZipData));

        #endregion Keys

        #region Private Methods

        /// <summary>
        /// Every field above is made through this method, so all keys share
        /// Helper.LocalizationSource. A key built with another source would read a different
        /// resource set.
        /// </summary>
        private static TextKey Key(string name)
        {
            // Key passes the name unchanged from nameof and adds no prefix or culture of its own.
            return new TextKey(Helper.LocalizationSource, name);
        }

        #endregion Private Methods
    }
}
