// Stand-in for the vendor SDK's text keys of the common audio texts.
using System.Resources;
using GarsalinSDK.Globalization;

namespace GarsalinSDK.Audio.Common.Localization
{
    /// <summary>Text keys of the common audio texts, read from the AudioCommonTexts resources.</summary>
    public static class AudioCommonTextKeys
    {
        private static readonly LocalizationSource Source =
            new LocalizationSource(new ResourceManager("GarsalinSDK.Audio.Common.Localization.AudioCommonTexts", typeof(AudioCommonTextKeys).Assembly));

        public static readonly TextKey ConfirmOverrideSettings = new TextKey(Source, nameof(ConfirmOverrideSettings));
        public static readonly TextKey DeploySaveMessage = new TextKey(Source, nameof(DeploySaveMessage));
        public static readonly TextKey Emulate = new TextKey(Source, nameof(Emulate));
        public static readonly TextKey Emulating = new TextKey(Source, nameof(Emulating));
        public static readonly TextKey Error = new TextKey(Source, nameof(Error));
        public static readonly TextKey ExportFailedExclamation = new TextKey(Source, nameof(ExportFailedExclamation));
        public static readonly TextKey General = new TextKey(Source, nameof(General));
        public static readonly TextKey ImportFailedExclamation = new TextKey(Source, nameof(ImportFailedExclamation));
        public static readonly TextKey Info = new TextKey(Source, nameof(Info));
        public static readonly TextKey Options = new TextKey(Source, nameof(Options));
        public static readonly TextKey OverrideSettingsQuestion = new TextKey(Source, nameof(OverrideSettingsQuestion));
        public static readonly TextKey Ready = new TextKey(Source, nameof(Ready));
        public static readonly TextKey Receive = new TextKey(Source, nameof(Receive));
        public static readonly TextKey RunningSystem = new TextKey(Source, nameof(RunningSystem));
        public static readonly TextKey Send = new TextKey(Source, nameof(Send));
        public static readonly TextKey SpeakerMate = new TextKey(Source, nameof(SpeakerMate));
        public static readonly TextKey SystemBusyErrorMessage = new TextKey(Source, nameof(SystemBusyErrorMessage));
        public static readonly TextKey Warning = new TextKey(Source, nameof(Warning));
        public static readonly TextKey WarningExclamation = new TextKey(Source, nameof(WarningExclamation));
        public static readonly TextKey YesContinue = new TextKey(Source, nameof(YesContinue));
    }
}
