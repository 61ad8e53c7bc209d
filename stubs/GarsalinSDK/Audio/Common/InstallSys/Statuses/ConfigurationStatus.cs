// Stand-in for the vendor SDK's saved configuration of an installed system.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>The configuration of an installed system: its devices and event handlers.</summary>
    public class ConfigurationStatus
    {
        /// <summary>One device of the configuration.</summary>
        public class DeviceStatus
        {
            public Guid Id { get; set; }
        }

        /// <summary>Gain limits of a zone or sub-zone.</summary>
        public class GainLimitsStatus
        {
            public Guid Id { get; set; }
            public bool GainLimitsEnable { get; set; }
            public double MinGainLimit { get; set; }
            public double MaxGainLimit { get; set; }
        }

        public List<DeviceStatus> Devices { get; set; } = new List<DeviceStatus>();
        public List<GainLimitsStatus> Zones { get; set; } = new List<GainLimitsStatus>();
        public List<GainLimitsStatus> SubZones { get; set; } = new List<GainLimitsStatus>();
        public List<EventHandlerStatus> Handlers { get; set; } = new List<EventHandlerStatus>();

        /// <summary>Compares the device layout of two configurations.</summary>
        public bool LayoutEquals(ConfigurationStatus other, bool ignoreSources, bool ignoreZones, bool ignoreHandlers)
        {
            return other != null && Devices.Select(x => x.Id).SequenceEqual(other.Devices.Select(x => x.Id));
        }

        /// <summary>The part of the configuration that belongs to one device.</summary>
        public ConfigurationStatus ToSplittedConfiguration(Guid deviceId)
        {
            return new ConfigurationStatus { Devices = Devices.Where(x => x.Id == deviceId).ToList() };
        }

        /// <summary>Joins the configurations read from several devices.</summary>
        public static ConfigurationStatus ToMergedConfiguration(List<ConfigurationStatus> configurations)
        {
            return new ConfigurationStatus
            {
                Devices = configurations.SelectMany(x => x.Devices).ToList(),
                Handlers = configurations.SelectMany(x => x.Handlers).ToList()
            };
        }
    }
}
