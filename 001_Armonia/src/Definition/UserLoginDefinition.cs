/*
 * Provides one UserLoginDefinition through Default, in the UserLogin group, with an event-driven
 * condition that reuses the definition's GUID and zero time spans; it is hidden from active events
 * and is not grouped.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
    public class UserLoginDefinition : EventDefinition
    {
        public static UserLoginDefinition Default
        {
            get { return Instancer._Instance; }
        }
        private UserLoginDefinition()
            : base("{4A3BA3CD-CACB-4BAB-85C2-6DF776D866A8}", EventGroupIdentifiers.UserLogin, new EventDrivenCondition("{4A3BA3CD-CACB-4BAB-85C2-6DF776D866A8}", TimeSpan.Zero, TimeSpan.Zero))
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
            internal static readonly UserLoginDefinition _Instance = new UserLoginDefinition();
        }
    }
}
