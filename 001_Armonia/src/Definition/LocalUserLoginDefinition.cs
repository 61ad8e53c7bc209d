/*
 * Provides one LocalUserLoginDefinition through Default, in the LocalUserLogin group, with an
 * event-driven condition that reuses the definition's GUID and zero time spans; it is hidden from
 * active events and is not grouped.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
    public class LocalUserLoginDefinition : EventDefinition
    {
        public static LocalUserLoginDefinition Default
        {
            get { return Instancer._Instance; }
        }
        private LocalUserLoginDefinition()
            : base("{041F4649-5A56-4102-ACC5-04347EEDC2D9}", EventGroupIdentifiers.LocalUserLogin, new EventDrivenCondition("{041F4649-5A56-4102-ACC5-04347EEDC2D9}", TimeSpan.Zero, TimeSpan.Zero))
        {
        }
        public override bool ShowInActiveEvents()
        {
            return false;
        }
        public override bool CanBeGrouped()
        {
            return false;
        }
        /// <summary>
        /// The nested holder builds the instance once, the first time Default is read.
        /// </summary>
        private static class Instancer
        {
            internal static readonly LocalUserLoginDefinition _Instance = new LocalUserLoginDefinition();
        }
    }
}
