/*
 * Provides one ProjectLoadedDefinition through Default, in the ProjectLoaded group, with a
 * condition keyed by its own GUID and zero time spans. Only ShowInActiveEvents is overridden, so
 * grouping follows the base class.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
    public sealed class ProjectLoadedDefinition : EventDefinition
    {
        public static ProjectLoadedDefinition Default
        {
            get { return Instancer._Instance; }
        }
        public override bool ShowInActiveEvents()
        {
            return false;
        }
        private ProjectLoadedDefinition()
            : base(
                "{B6EBE267-2E5A-4EB6-9C93-17802F27434E}",
                EventGroupIdentifiers.ProjectLoaded,
                new EventDrivenCondition("{B6EBE267-2E5A-4EB6-9C93-17802F27434E}", TimeSpan.Zero, TimeSpan.Zero))
        {
        }
        /// <summary>
        /// Construction waits until Default is first read and happens only once.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ProjectLoadedDefinition _Instance = new ProjectLoadedDefinition();
        }
    }
}
