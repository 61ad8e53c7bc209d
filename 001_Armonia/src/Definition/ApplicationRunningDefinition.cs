/*
 * Supplies the single definition for this event through Default, in the ApplicationRunning group,
 * with an event-driven condition keyed by the same GUID and zero time spans.
 */
using System;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Identifiers;

namespace Armonia.Definition
{
	public sealed class ApplicationRunningDefinition : EventDefinition
	{
		public static ApplicationRunningDefinition Default
		{
			get { return Instancer._Instance; }
		}

		private ApplicationRunningDefinition()
			: base(
				"{8ED0EB72-5235-44fa-8408-F7D0CF774605}",
				EventGroupIdentifiers.ApplicationRunning,
				new EventDrivenCondition("{8ED0EB72-5235-44fa-8408-F7D0CF774605}", TimeSpan.Zero, TimeSpan.Zero))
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
		/// The nested class delays creation until Default is first read, and the runtime
		/// initializes its static field only once.
		/// </summary>
		private static class Instancer
		{
			internal static readonly ApplicationRunningDefinition _Instance = new ApplicationRunningDefinition();
		}
	}
}
