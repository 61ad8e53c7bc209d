// Stand-in for the vendor SDK's log message.
using System;

namespace GarsalinSDK.Diagnostics.Logging
{
    public class LogMessage
    {
        public LogMessage(DateTime time, LogMessageType type, string text)
        {
            Time = time;
            Type = type;
            Text = text;
        }

        public DateTime Time { get; }

        public LogMessageType Type { get; }

        public string Text { get; }
    }
}
