/*
 * A lazily created singleton that sends event log entries to the web events service. Its
 * NotifyEvents override turns a list of entries into one request tagged with the session id. Each
 * enabled target in the request gets only the event keys its notification level allows.
 */
using GarsalinSDK.Events.Enums;
using GarsalinSDK.Events.Logging;
using GarsalinSDK.Events.Models;
using GarsalinSDK.Events.Manager;
using GarsalinSDK.Utilities;
using GarsalinSDK.WebSDK.EventsManager;
using GarsalinSDK.WebSDK.EventsManager.Enums;
using GarsalinSDK.WebSDK.EventsManager.Models.Requests;
using Armonia.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Armonia.Model;

public class EventNotificationManager:BaseEventNotificationManager
{
	#region Constants

 	public const int SEND_EMAIL_TIMEOUT = 10;
	public const int MAX_SEND_EVENT_QUEUE = 10000;

	#endregion

	#region Properties and Attributes

	private static readonly Lazy<EventNotificationManager> m_instance = new(() => new EventNotificationManager());
	/// <summary>
	/// The lazy initialisation is synchronised, so concurrent first access creates one instance.
	/// </summary>
	public static EventNotificationManager Instance => m_instance.Value;

	#endregion

	#region Constructors

	/// <summary>
	/// The private constructor means only Instance creates an object; it passes the queue limit and
	/// email timeout to the base class.
	/// </summary>
	private EventNotificationManager():base(MAX_SEND_EVENT_QUEUE, SEND_EMAIL_TIMEOUT)
	{ }

	#endregion

	#region Methods
	protected override async Task<bool> NotifyEvents(List<EventLogEntry> events)
	{
		// An empty list counts as success without a session lookup or a request.
		if (events.Count == 0) return true;

		var sessionId = PIoC.Get<GarsalinSDK.Interfaces.IProvideSessionId>().SessionId;
		// Each event gets a new random Guid key, and targets refer to events by these keys. Data
		// is joined with '|', so ["a","b"] becomes "a|b". DistinguishedId is prefixed with the
		// event id, so EventId 7 and "x" give "7|x".
		var request = new EventsNotifyRequest
		{
			SessionId = sessionId,
			Events = events.ToDictionary(_ => Guid.NewGuid(), v =>
				new EventsNotifyRequest.Event
				{
					IsActive = v.State == EventState.Active,
					EventGroupId = v.EventGroupId,
					EventId = v.EventId,
					Severity = v.Severity.ToEventSeverity(),
					Source = v.Source,
					ProjectName = v.ProjectName,
					ProjectId = v.ProjectId,
					EventType = v.EventType.ToWebEventType(),
					Timestamp = v.Timestamp,
					SourceDetails = v.SourceDetails,
					Data = string.Join("|", v.Data),
					DistinguishedId = $"{v.EventId}|{v.DistinguishedId}",
				})
		};
		// Disabled targets are dropped. If none remain, the request is sent with no targets.
		var targets = Targets.Where(x => x.NotificationLevel != EventNotificationLevel.Disabled).ToList();
		if (targets.Count > 0)
		{
			// Info and Success both need the Info flag, so a target with Warning|Error gets only
			// warnings and errors. Any other severity throws ArgumentOutOfRangeException out of
			// NotifyEvents.
			request.Targets.AddRange(targets.Select(target => new EventsNotifyRequest.Target
			{
				Name = target.Name,
				Email = target.Email,
				Language = target.LanguageCode,
				Events = request.Events.Where(x => x.Value.Severity switch
					{
						EventSeverity.Info or EventSeverity.Success => target.NotificationLevel.HasFlag(EventNotificationLevel.Info),
						EventSeverity.Warning => target.NotificationLevel.HasFlag(EventNotificationLevel.Warning),
						EventSeverity.Error => target.NotificationLevel.HasFlag(EventNotificationLevel.Error),
						_ => throw new ArgumentOutOfRangeException(),
					}).Select(x => x.Key).ToList()
			}));
		}
		// The service's reply decides the result reported to the base class.
		return await EventsClient.Istance.Notify(request);
	}
	#endregion
}
