namespace Armonia.UI.ViewModels.Options
{
    using Armonia.Model;
    using Caliburn.Micro;

    /// <summary>
    /// Option item with the disclaimer of the FFmpeg audio converter, and the path of the FFmpeg
    /// executable the converter runs.
    /// </summary>
    public class FFmpegDisclaimerOptionItem : OptionItem
    {
        #region Fields

        private string m_binaryPath;

        #endregion

        /// <summary>Path of the FFmpeg executable; stored in the settings.</summary>
        public string BinaryPath
        {
            get => m_binaryPath;
            set { m_binaryPath = value; NotifyOfPropertyChange(() => BinaryPath); }
        }

        public override void ReadOption()
        {
            BinaryPath = IoC.Get<Host>().FFMpegBinaryPath;
        }

        public override void WriteOption()
        {
            IoC.Get<Host>().FFMpegBinaryPath = BinaryPath;
        }
    }
}
