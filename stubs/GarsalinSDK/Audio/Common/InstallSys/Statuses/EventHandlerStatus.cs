// Stand-in for the vendor SDK's event handler of an installed system: what a trigger does.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>An event handler of an installed system and the actions it runs.</summary>
    public class EventHandlerStatus
    {
        /// <summary>One action run by an event handler.</summary>
        public class EventActionStatus
        {
            /// <summary>What an action does.</summary>
            public enum ActionType
            {
                EnableMute,
                ActivateSource,
                DeactivateSource,
                ActivateSubSource,
                DeactivateSubSource,
                DecreaseZoneGain,
                ToggleMuteZone
            }

            public ActionType Type { get; set; }
            public List<string> StaticParams { get; set; } = new List<string>();
        }

        public List<EventActionStatus> Actions { get; set; } = new List<EventActionStatus>();
    }
}
