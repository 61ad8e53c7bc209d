/*
 * Supplies the single definition for this event through Default; it uses the ApplicationRunning
 * event group and a condition keyed by its own GUID with zero time spans.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
	public sealed class ApplicationStoppedDefinition : EventDefinition
	{
		public static ApplicationStoppedDefinition Default
		{
			get { return Instancer._Instance; }
		}

		private ApplicationStoppedDefinition()
			: base(
				"{82E4ECDE-DA38-45A9-A7BD-3AB5125A7F3D}",
				EventGroupIdentifiers.ApplicationRunning,
				new EventDrivenCondition("{82E4ECDE-DA38-45A9-A7BD-3AB5125A7F3D}", TimeSpan.Zero, TimeSpan.Zero))
		{
		}

		public override bool CanBeGrouped()
		{
			return false;
		}

		public override bool ShowInActiveEvents()
		{
			return false;
		}

		/// <summary>
		/// Holding the instance in a nested class defers construction until Default is first read,
		/// and the runtime builds it only once.
		/// </summary>
		private static class Instancer
		{
			internal static readonly ApplicationStoppedDefinition _Instance = new ApplicationStoppedDefinition();
		}
	}
}
