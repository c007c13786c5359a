/*
 * Builds a one-day free/busy bitmap per attendee: StatusSlotCount half-hour slots starting at
 * 08:00, each holding an AppointmentStatusType. GetStatuses maps contact ids to user ids through
 * each contact's system id. It then asks the server for the users' statuses on that day, converted
 * to local time, and for their recurring events. It expands those recurrences into occurrences
 * with the DevExpress occurrence calculator and lays both sets onto the slots with
 * SetUserStatusBitmap. Contacts with no matching user or no status entry show Custom in every
 * slot, and failures are logged while whatever was built so far is returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	/// <summary>
	/// Only StartDateTime and the keys of AttendeesNames are read by GetStatuses below; the names
	/// and EndDateTime are carried but not used there.
	/// </summary>
	public class ScheduleRange
	{
		private DateTime m_startDateTime;
		private DateTime m_endDateTime;
		private Dictionary<Guid, string> m_attendeesNames;

		public ScheduleRange(DateTime startDateTime, DateTime endDateTime, Dictionary<Guid, string> attendeesNames)
		{
			m_startDateTime = startDateTime;
			m_endDateTime = endDateTime;
			m_attendeesNames = attendeesNames;
		}

		public DateTime StartDateTime
		{
			get
			{
				return m_startDateTime;
			}
			set
			{
				m_startDateTime = value;
			}
		}

		public DateTime EndDateTime
		{
			get
			{
				return m_endDateTime;
			}
			set
			{
				m_endDateTime = value;
			}
		}

		public Dictionary<Guid, string> AttendeesNames
		{
			get
			{
				return m_attendeesNames;
			}
			set
			{
				m_attendeesNames = value;
			}
		}
	}

	public class SchedulerManager : ISchedulerManager
	{
		/// <summary>
		/// 20 slots of 30 minutes cover 08:00 to 18:00.
		/// </summary>
		private const int StatusSlotCount = 20;

		private readonly SchedulerStorage _schedulerStorage;
		private static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

		private readonly IClientImpl _server = ServerProvider.Server;

		public SchedulerManager(SchedulerStorage schedulerStorage)
		{
			_schedulerStorage = schedulerStorage;
		}

		#region ISchedulerManager Members

		private Dictionary<Guid, AppointmentStatusType[]> GetStatuses(DateTime start, Guid[] contactIds)
		{
			Dictionary<Guid, AppointmentStatusType[]> statusesByUser = new Dictionary<Guid, AppointmentStatusType[]>();

			Dictionary<Guid, Guid> userIdsByContactId = new Dictionary<Guid, Guid>();

			try
			{
				IList<UserItem> listUser = UserDB.ReadAll();
				// Each contact with a non-empty system id is matched to the first user whose
				// ContactId equals it. The map is keyed by that system id, not by the contact id
				// passed in.
				foreach(Guid id in contactIds)
				{
					ContactItem contact = ContactDB.ContactFromContactId(id);
					if (contact.ContactSystemId != Guid.Empty)
					{
						foreach (UserItem user in listUser)
						{
							if (user.ContactId == contact.ContactSystemId)
							{
								userIdsByContactId[user.ContactId] = user.Id;
								break;
							}
						}
					}
				}

				// Statuses are requested from midnight of the start date to the next midnight,
				// then moved to local time so they line up with the local day used for slotting.
				IDictionary<Guid, IList<ServerCluster.Calendar.CalendarStatus>> statusesByUserId = _server.CalendarDB.GetStatusFromUsers(new List<Guid>(userIdsByContactId.Values).ToArray(), start.Date, start.Date.AddDays(1));

				foreach(IList<CalendarStatus> statuses in statusesByUserId.Values)
				{
					foreach(CalendarStatus status in statuses)
					{
						status.StartTime = status.StartTime.ToLocalTime();
						status.EndTime = status.EndTime.ToLocalTime();
					}
				}
				
				IDictionary<Guid, IList<CalendarLong>> recurrencesByUserId = _server.CalendarDB.GetRecurrences(new List<Guid>(userIdsByContactId.Values).ToArray());

				IDictionary<Guid, IList<CalendarStatus>> occurrencesByUserId = GetEvents(recurrencesByUserId, start.Date, start.Date.AddMinutes(23 * 60 + 59));

				//.AddMinutes(1439) je pouzito za recurrences za koje se nelogicno prikazuje mnogo dana unapred u odnosu na datum izabranog izgleda planiranja
				//posto ce se svakako nakon filterovanja po opsegu prikazati nam sala, nema smisla racunati za citav dan ili za mnogo dana unapred u tom slucaju

				foreach (Guid contactId in contactIds)
				{
					// Every slot starts as Free. The branches below either mark all slots Custom
					// or lay the statuses over this Free base.
					AppointmentStatusType[] userStatus = new AppointmentStatusType[StatusSlotCount];
					for (int index = 0; index < StatusSlotCount; index++)
					{
						userStatus[index] = AppointmentStatusType.Free;
					}

					ContactItem contact = ContactDB.ContactFromContactId(contactId);
					if (!userIdsByContactId.ContainsKey(contact.ContactSystemId))
					{
						for (int index = 0; index < StatusSlotCount; index++)
						{
							userStatus[index] = AppointmentStatusType.Custom;
						}
					}
					else
					{
						Guid idUser = userIdsByContactId[contact.ContactSystemId];

						// Occurrences of recurring events are merged only in the else branch, so a
						// user with no status entry from the server shows as Custom even if
						// recurring events exist.
						if (!statusesByUserId.ContainsKey(idUser))
						{
							for (int index = 0; index < StatusSlotCount; index++)
							{
								userStatus[index] = AppointmentStatusType.Custom;
							}
						}
						else
						{
							IList<ServerCluster.Calendar.CalendarStatus> ListStatuses = null;
							if (statusesByUserId.ContainsKey(idUser))
								ListStatuses = statusesByUserId[idUser];

							IList<ServerCluster.Calendar.CalendarStatus> ListRecurrences = null;
							if (occurrencesByUserId.ContainsKey(idUser))
								ListRecurrences = occurrencesByUserId[idUser];

							// Stored statuses go on first and occurrences second. Because non-Busy
							// slots take the last status written, an occurring Tentative event
							// replaces a stored OutOfOffice slot.
							if (ListStatuses != null)
								SetUserStatusBitmap(ref userStatus, ListStatuses, start.Date);

							if (ListRecurrences != null)
								SetUserStatusBitmap(ref userStatus, ListRecurrences, start.Date);
						}
					}
					// A contact id repeated in contactIds makes Add throw; the catch below logs
					// it, and the caller gets the entries added before it.
					statusesByUser.Add(contactId, userStatus);
				}
			}
			catch(Exception ex)
			{
				logger.LogError(ex, "// SchedulerManager.GetStatuses call failed.");
			}

			return statusesByUser;
		}

		public Dictionary<Guid, AppointmentStatusType[]> GetStatuses(ScheduleRange range)
		{
			// Only the date of StartDateTime matters; its time of day and EndDateTime do not
			// change the result.
			return GetStatuses(range.StartDateTime, new List<Guid>(range.AttendeesNames.Keys).ToArray());
		}

		/// <summary>
		/// Turns each user's recurring CalendarLong items into CalendarStatus entries, one per
		/// occurrence between dateStart and dateEnd. Items that are not Recurring or lack
		/// Recurrence data are skipped. Every user key in the input gets an entry, possibly empty,
		/// unless an exception stops the loop; the exception is logged and the dictionary is left
		/// partly filled.
		/// </summary>
		private IDictionary<Guid, IList<ServerCluster.Calendar.CalendarStatus>> GetEvents(IDictionary<Guid, IList<CalendarLong>> recurrencesByUserId, DateTime dateStart, DateTime dateEnd)
		{
			IDictionary<Guid, IList<ServerCluster.Calendar.CalendarStatus>> returnDictionary = new Dictionary<Guid, IList<CalendarStatus>>();
			try
			{
				foreach (KeyValuePair<Guid, IList<CalendarLong>> pair in recurrencesByUserId)
				{
					IList<CalendarLong> lstCalendarLongs = pair.Value;

					List<CalendarStatus> internalList = new List<CalendarStatus>();

					if (lstCalendarLongs != null)
					{
						foreach (CalendarLong ev in lstCalendarLongs)
						{
							if (ev.Calendar.RecurrenceType == PELDEBEX.ServerCluster.Calendar.RecurrenceType.Recurring && ev.Recurrence != null)
							{
								// The pattern appointment copies the stored recurrence rule and
								// event fields; its recurrence info and times drive the
								// occurrences calculated below.
								Appointment appointment = _schedulerStorage.CreateAppointment(AppointmentType.Pattern);

								appointment.RecurrenceInfo.Type = ev.Recurrence.RecurrenceFrequency;
								appointment.RecurrenceInfo.Range = ev.Recurrence.Range;
								appointment.RecurrenceInfo.AllDay = ev.Recurrence.AllDay;
								appointment.RecurrenceInfo.DayNumber =  Convert.ToInt32(ev.Recurrence.DayOfMonth);
								appointment.RecurrenceInfo.Start = ev.Recurrence.StartTime;
								appointment.RecurrenceInfo.End = ev.Recurrence.EndTime;
								appointment.RecurrenceInfo.Month = Convert.ToInt32(ev.Recurrence.MonthOfYear);
                                int convertedOccurrenceCount = Convert.ToInt32(ev.Recurrence.OccurrenceCount);
                                // A zero count is not written, so the recurrence info keeps the
                                // value it was created with.
                                if (convertedOccurrenceCount != 0)
                                {
                                    appointment.RecurrenceInfo.OccurrenceCount = convertedOccurrenceCount; 
								} 
								appointment.RecurrenceInfo.Periodicity = ev.Recurrence.Periodicity;
								appointment.RecurrenceInfo.WeekDays = ev.Recurrence.DayOfWeek;
								appointment.RecurrenceInfo.WeekOfMonth = ev.Recurrence.WeekOfMonth;
								appointment.RecurrenceInfo.Periodicity = ev.Recurrence.Periodicity;

								appointment.StatusKey = ev.Calendar.VisualStatusId;
								appointment.Subject = ev.Calendar.Subject;
								appointment.Location = ev.Calendar.Location;	
								appointment.Start = ev.Calendar.StartTime;
								appointment.End = ev.Calendar.EndTime;
								appointment.AllDay = ev.Calendar.AllDay;

								OccurrenceCalculator occurrenceCalculator = OccurrenceCalculator.CreateInstance(appointment.RecurrenceInfo);

								TimeInterval interval = new TimeInterval(dateStart, dateEnd);

								AppointmentBaseCollection appointmentOccurrences = occurrenceCalculator.CalcOccurrences(interval, appointment);

								// Add this object
								foreach (Appointment occurence in appointmentOccurrences)
								{
									ServerCluster.Calendar.CalendarStatus calendarStatus = new ServerCluster.Calendar.CalendarStatus();

									calendarStatus.StartTime = occurence.Start;
									calendarStatus.EndTime = occurence.End;
									// The status is attributed to the event's creator, while the
									// list is stored under the user key of the dictionary entry.
									calendarStatus.UserId = ev.Calendar.CreatedBy;
									// The status key is stored as an int so SetUserStatusBitmap
									// can match it against the AppointmentStatusType values.
									calendarStatus.VisualStatusId = (int)occurence.StatusKey;

									internalList.Add(calendarStatus);
								}

							}
						}
					}

					returnDictionary[pair.Key] = internalList.ToArray();
				}
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "// SchedulerManager.GetEvents call failed.");
			}

			return returnDictionary;
		}

		/// <summary>
		/// Maps each status onto the 30-minute slots of the given day from 08:00; a slot the status
		/// covers in part counts. For example, 09:15 to 10:10 gives slots 2 to 5 (end excluded), so
		/// slots 2 to 4 are set. Severity only rises to Busy; Tentative and OutOfOffice can
		/// overwrite each other, whichever comes last.
		/// </summary>
		private void SetUserStatusBitmap(ref AppointmentStatusType[] userStatus, IList<ServerCluster.Calendar.CalendarStatus> statusList, DateTime day)
		{
			foreach (ServerCluster.Calendar.CalendarStatus status in statusList)
			{
				// determine the Status bounds

				TimeSpan ts1 = status.StartTime.TimeOfDay - new TimeSpan(8, 0, 0);
				TimeSpan ts2 = status.EndTime.TimeOfDay - new TimeSpan(8, 0, 0);
				// Start rounds down and end rounds up, so partly covered slots count. Times before
				// 08:00 give negative values and times after 18:00 give values above 20; both are
				// clamped below. For example, 07:00 to 08:45 gives -2 and ceil(1.5) = 2, so slots
				// 0 and 1 are set.
				int rectStart = (int)ts1.TotalMinutes / 30;
				int rectEnd = (int)Math.Ceiling(ts2.TotalMinutes / 30);

                // A status that began on an earlier day starts at the first slot.
                if (status.StartTime.Date < day)
                {
					rectStart = 0;
                }
                // A status running past this day fills through the last slot, so 16:00 to 09:00
                // the next day covers slots 16 to 19.
                if (status.EndTime.Date > day)
                {
					rectEnd = StatusSlotCount;
                }

                if (rectStart < 0)
				{
					rectStart = 0;
				}
				// An end wholly before 08:00 stays negative, and a start after 18:00 exceeds
				// rectEnd, so in either case the loop sets nothing.
				if (rectEnd >= StatusSlotCount)
				{
					rectEnd = StatusSlotCount;
				}

				for (int index = rectStart; index < rectEnd; index++)
				{
					if (userStatus[index] != AppointmentStatusType.Busy)
					{
						// VisualStatusId values that match none of these four cases, Custom among
						// them, leave the slot unchanged.
						switch (status.VisualStatusId)
						{
							case (int)AppointmentStatusType.Free:
								{ // free - nothing to set
									break;
								}
							case (int)AppointmentStatusType.Tentative:
								{
									userStatus[index] = AppointmentStatusType.Tentative;
									break;
								}
							case (int)AppointmentStatusType.Busy:
								{
									userStatus[index] = AppointmentStatusType.Busy;
									break;
								}
							case (int)AppointmentStatusType.OutOfOffice:
								{
									userStatus[index] = AppointmentStatusType.OutOfOffice;
									break;
								}
						}
					}
				}
			}
		}					
       #endregion
	}
}
