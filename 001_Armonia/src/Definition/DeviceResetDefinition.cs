/*
 * Provides one DeviceResetDefinition through Default, in the DeviceReset group, with a condition
 * keyed by its own GUID; only ShowInActiveEvents is overridden, so grouping behaviour comes from
 * the base class.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
    public class DeviceResetDefinition : EventDefinition
    {
        public static DeviceResetDefinition Default
        {
            get { return Instancer._Instance; }
        }
        private DeviceResetDefinition()
            : base("{A43FF8FE-0639-4207-8DA9-D3A83EB420A1}", EventGroupIdentifiers.DeviceReset, new EventDrivenCondition("{A43FF8FE-0639-4207-8DA9-D3A83EB420A1}", TimeSpan.Zero, TimeSpan.Zero))
        {
        }
        public override bool ShowInActiveEvents()
        {
            return false;
        }
        /// <summary>
        /// Created on the first use of Default, because static field initialization runs once per
        /// type.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DeviceResetDefinition _Instance = new DeviceResetDefinition();
        }
    }
}
