using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Library.BaseSchedulerControl;

public partial class FrmEditAppointment : XtraForm
{
	private void UpdateConflictText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		DevExpress.XtraScheduler.Native.AppointmentConflictsCalculator appointmentConflictsCalculator = new DevExpress.XtraScheduler.Native.AppointmentConflictsCalculator(baseScheduler.Storage.Appointments.Items);
		Appointment editedAppointmentCopy = controller.EditedAppointmentCopy;
		AppointmentBaseCollection appointmentBaseCollection = appointmentConflictsCalculator.CalculateConflicts(editedAppointmentCopy, new DevExpress.XtraScheduler.TimeInterval(editedAppointmentCopy.Start, editedAppointmentCopy.End));
		// For an existing appointment a single result is not enough to show the warning, since it
		// may be the appointment itself. For a new appointment any result counts.
		if (appointmentBaseCollection.Count > 1 || (controller.IsNewAppointment && appointmentBaseCollection.Count > 0))
		{
			builder.Append(LanguageService.GetString("Modules.Calendar.ConflictedEvent"));
			builder.Append(' ');
		}
		if (CurrentCalendar != null)
		{
			PELDEBEX.ServerCluster.Calendar.Calendar calendar = CurrentCalendar.Calendar;
			// A cancelled meeting shows only the cancellation text, never a participant's
			// response.
			if (calendar.MeetingStatus == PELDEBEX.ServerCluster.Calendar.MeetingStatus.Cancelled)
			{
				builder.Append(LanguageService.GetString("Modules.Calendar.FormMeeting.MeetingCanceled"));
				builder.Append(' ');
			}
			else if (!ContainsEmailAddress(calendar.Organizer) && calendar.Participants.Length == 1 && ContainsEmailAddress(calendar.Participants[0].Email))
			{
				PELDEBEX.ServerCluster.Calendar.ParticipantStatus status = calendar.Participants[0].Status;
				if (status == PELDEBEX.ServerCluster.Calendar.ParticipantStatus.Decline)
				{
					// CreatedOn is shown in local time. Tentative responses add no text.
					builder.Append(LanguageService.GetString("Modules.Calendar.RejectMeeting", calendar.CreatedOn.ToLocalTime()));
				}
				else if (status == PELDEBEX.ServerCluster.Calendar.ParticipantStatus.Accept)
				{
					builder.Append(LanguageService.GetString("Modules.Calendar.AcceptMeeting", calendar.CreatedOn.ToLocalTime()));
				}
			}
		}
		ConflictLabel.Text = builder.ToString();
	}

	private void LoadAppointment(Appointment appointment)
	{
		// "as" gives null when the custom field is missing or holds another type.
		CurrentCalendar = appointment.CustomFields[PELDEBEX.ServerCluster.Calendar.CalendarConstant.CALENDARITEMCUSTOMFIELD] as PELDEBEX.ServerCluster.Calendar.CalendarLong;
		controller.EditedCalendar = CurrentCalendar;
		this.appointment = appointment;
		controller = new AppointmentEditing.CalendarAppointmentFormController(baseScheduler, this.appointment);
		HasCalendar = (CurrentCalendar != null);
		if (CurrentCalendar != null)
		{
			// Cloned, so edits in the form do not change the instance held in the appointment's
			// custom field.
			CurrentCalendar = Utils.Common.ObjectCloneExtensions.Clone(CurrentCalendar);
		}
		if (LinkedEntities != null)
		{
			// Entities that are not found in CommonDB are skipped. When LinkedEntities is null,
			// LinkedEmails keeps its previous value.
			LinkedEmails = new System.Collections.Generic.List<EntityEmail>();
			foreach (PELDEBEX.ServerCluster.Object.Entity item in LinkedEntities)
			{
				IEntityItem entityItem = PELDEBEX.Client.Access.Cache.Shared.CommonDB.GetEntityItem(item);
				if (entityItem != null)
				{
					EntityEmail entityEmail = new EntityEmail
					{
						EntityType = item.EntityType,
						Id = item.Id,
						Name = entityItem.Name,
						EmailAddress = entityItem.EmailAddress,
						IfSystem = entityItem.IfSystem
					};
					LinkedEmails.Add(entityEmail);
				}
			}
		}
		if (appointment.AllDay)
		{
			// All-day items carry no useful time, so the time fields default to 08:00–08:30 on the
			// start day.
			StartTime = new DateTime(appointment.Start.Year, appointment.Start.Month, appointment.Start.Day, 8, 0, 0);
			EndTime = StartTime.AddMinutes(30.0);
		}
		else
		{
			StartTime = appointment.Start;
			EndTime = appointment.End;
		}
		// LoadFieldsFromController reads controller and appointment, so both must be assigned
		// above before this point.
		ConfigureControls();
		LoadFieldsFromController();
	}

	private void PopulateOrganizers()
	{
		System.Collections.Generic.IList<PELDEBEX.Client.Framework.Business.EmailAddressItem> source = GetEmailAddresses();
		// With no sending addresses, the organizer is plain text and sending is disabled. It falls
		// back from the item's organizer, to the shared calendar owner's address or the login
		// address, and, if still empty, to the login address.
		if (!source.Any())
		{
			string text = ((CurrentCalendar != null && CurrentCalendar.Calendar != null) ? CurrentCalendar.Calendar.Organizer : ((!PELDEBEX.Client.Global.Global.IsViewingSharedCalendar) ? PELDEBEX.Client.Global.Global.LoginContact.EmailAddress : PELDEBEX.Client.Access.Cache.Shared.UserDB.UserFromUserId(GetOwnerId()).EmailAddress));
			AddEmailButton.Enabled = false;
			sendButton.Enabled = false;
			OrganizerEdit.Visible = true;
			OrganizerEdit.Text = (string.IsNullOrEmpty(text) ? PELDEBEX.Client.Global.Global.LoginContact.EmailAddress : text);
			organizerCombo.Visible = false;
			return;
		}
		string text2 = null;
		PELDEBEX.ServerCluster.Calendar.Calendar calendar = CurrentCalendar?.Calendar;
		bool flag = false;
		if (calendar != null)
		{
			text2 = calendar.Organizer;
			// For an unconfirmed meeting the organizer is fixed text and cannot be changed.
			if (calendar.CalendarType == PELDEBEX.ServerCluster.Calendar.CalendarType.Meeting && calendar.MeetingStatus == PELDEBEX.ServerCluster.Calendar.MeetingStatus.NotConfirmed)
			{
				flag = true;
			}
		}
		if (flag)
		{
			OrganizerEdit.Visible = true;
			organizerCombo.Visible = false;
			OrganizerEdit.Text = text2;
			return;
		}
		OrganizerEdit.Visible = false;
		organizerCombo.Visible = true;
		organizerCombo.Properties.Items.Clear();
		foreach (PELDEBEX.Client.Framework.Business.EmailAddressItem item in source)
		{
			organizerCombo.Properties.Items.Add(item);
			// Matching is case-insensitive, and with several matches the last one is selected. An
			// organizer missing from the list leaves nothing selected.
			if (text2 != null && string.Compare(text2, item.Address, System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				organizerCombo.SelectedItem = item;
			}
			// A new item with no organizer preselects the default address.
			if (text2 == null && item.IsDefault)
			{
				organizerCombo.SelectedItem = item;
			}
		}
	}

	private void LoadBody()
	{
		if (CurrentCalendar != null && CurrentCalendar.Calendar != null)
		{
			// An existing item shows its local MHT body converted into TempPath. Without that file
			// it gets an empty body, never a signature.
			if (CurrentCalendar.TempLoc != null && System.IO.File.Exists(CurrentCalendar.TempLoc))
			{
				descriptionEditor.LoadDocument(PELDEBEX.Utils.Mail.MhtUtils.ConvertMhtFileToHtmlFile(CurrentCalendar.TempLoc, PELDEBEX.Client.Global.Global.TempPath));
				return;
			}
			string htmlBody = PELDEBEX.Library.FormLibrary.SimpleEditorUtils.GetRichEditEmptyHtml(PELDEBEX.Client.Config.EditorConfig.DefaultFont, PELDEBEX.Client.Config.EditorConfig.DefaultFontSize);
			descriptionEditor.Html = htmlBody;
			return;
		}
		// Reads the organizer selection, so PopulateOrganizers has to run before this.
		string text = GetSelectedSignatureHtml();
		if (!string.IsNullOrEmpty(text))
		{
			descriptionEditor.LoadDocument(text);
			return;
		}
		string html = PELDEBEX.Library.FormLibrary.SimpleEditorUtils.GetRichEditEmptyHtml(PELDEBEX.Client.Config.EditorConfig.DefaultFont, PELDEBEX.Client.Config.EditorConfig.DefaultFontSize);
		descriptionEditor.Html = html;
	}

	private void RefreshSchedulePreview()
	{
		// The date comes from the date editor and the time of day from the time combo.
		DateTime start = startDateEdit.DateTime + SchedulerUtils.ToTimeSpan(startTimeCombo);
		DateTime end = endDateEdit.DateTime + SchedulerUtils.ToTimeSpan(endTimeCombo);
		Dictionary<Guid, string> dictionary = new Dictionary<Guid, string>();
		// The first row is the calendar's owner: the login contact, or the owner's contact when a
		// shared calendar is viewed.
		Guid key = PELDEBEX.Client.Global.Global.LoginContactId;
		string value = PELDEBEX.Client.Global.Global.LoginContact.ToString();
		if (PELDEBEX.Client.Global.Global.IsViewingSharedCalendar)
		{
			PELDEBEX.Client.Framework.Business.UserItem userItem = PELDEBEX.Client.Access.Cache.Shared.UserDB.UserFromUserId(GetOwnerId());
			key = userItem.ContactId;
			value = userItem.Name;
		}
		// Dictionary.Add throws on a duplicate key, so the linked entries below check ContainsKey
		// first.
		dictionary.Add(key, value);
		foreach (EntityEmail item in LinkedEmails)
		{
			if (item.EntityType == PELDEBEX.ServerCluster.Object.EntityType.Contact)
			{
				// The login user's own address is skipped even when it belongs to another contact
				// id.
				if (!dictionary.ContainsKey(item.Id) && PELDEBEX.Client.Global.Global.LoginContact.EmailAddress != item.EmailAddress)
				{
					dictionary.Add(item.Id, item.Name);
				}
			}
			else if (item.EntityType == PELDEBEX.ServerCluster.Object.EntityType.User)
			{
				// Users appear under the id of the contact that has their email address.
				Guid contactIdByEmailAddress = PELDEBEX.Client.Access.Cache.Shared.ContactDB.GetContactIdByEmailAddress(item.EmailAddress);
				if (!dictionary.ContainsKey(contactIdByEmailAddress) && PELDEBEX.Client.Global.Global.LoginContact.EmailAddress != item.EmailAddress)
				{
					dictionary.Add(contactIdByEmailAddress, item.Name);
				}
			}
		}
		ScheduleRange scheduleRange2 = new ScheduleRange(start, end, dictionary);
		schedulerControl.Reset(scheduleRange2, GetAppointmentStorage().Statuses, sendButton.Visible);
		// Recurrence is passed on only when the button is checked.
		if (recurrenceButton.Checked)
		{
			schedulerControl.ChangeRecurrence(recurrenceButton.Checked);
		}
	}

	private string GetSelectedSignatureHtml()
	{
		if (organizerCombo.SelectedItem == null)
		{
			return null;
		}
		PELDEBEX.Client.Framework.Business.EmailAddressItem emailAddressItem = (PELDEBEX.Client.Framework.Business.EmailAddressItem)organizerCombo.SelectedItem;
		string result = null;
		PELDEBEX.Utils.Common.ServerFile signature = emailAddressItem.Signature;
		// Returns null when no organizer is selected or the signature file is missing. Each call
		// writes a new HTML file into OutgoingEmailPath.
		if (signature?.FileFullPath != null && System.IO.File.Exists(signature.FileFullPath))
		{
			result = PELDEBEX.Utils.Mail.MhtUtils.ConvertMhtFileToHtmlFile(signature.FileFullPath, PELDEBEX.Client.Global.Global.OutgoingEmailPath);
		}
		return result;
	}

	private void AlignControlsAfterSeparatorHide()
	{
		SeparatorPanel2.Visible = false;
		// The shift is how far the tracking button lies left of its original position; every
		// control to its right moves left by the same amount. Example: 400 before and 340 now
		// gives 60 pixels. The shift is not recorded, so a second call moves the controls again.
		int num = OriginalButtonX - trackingButton.Location.X;
		SeparatorPanel3.Location = new Point(SeparatorPanel3.Location.X - num, SeparatorPanel3.Location.Y);
		SeparatorPanel4.Location = new Point(SeparatorPanel4.Location.X - num, SeparatorPanel4.Location.Y);
		recurrenceButton.Location = new Point(recurrenceButton.Location.X - num, recurrenceButton.Location.Y);
		statusLabel.Location = new Point(statusLabel.Location.X - num, statusLabel.Location.Y);
		statusEdit.Location = new Point(statusEdit.Location.X - num, statusEdit.Location.Y);
		labelEdit.Location = new Point(labelEdit.Location.X - num, labelEdit.Location.Y);
		popupReminderCheck.Location = new Point(popupReminderCheck.Location.X - num, popupReminderCheck.Location.Y);
		EmailReminderEnabled.Location = new Point(EmailReminderEnabled.Location.X - num, EmailReminderEnabled.Location.Y);
		popupReminderCombo.Location = new Point(popupReminderCombo.Location.X - num, popupReminderCombo.Location.Y);
		EmailReminderCombo.Location = new Point(EmailReminderCombo.Location.X - num, EmailReminderCombo.Location.Y);
		categoryLabel.Location = new Point(categoryLabel.Location.X - num, categoryLabel.Location.Y);
		mainTabButton.Location = new Point(mainTabButton.Location.X - num, mainTabButton.Location.Y);
		schedulingTabButton.Location = new Point(schedulingTabButton.Location.X - num, schedulingTabButton.Location.Y);
		SeparatorPanel5.Location = new Point(SeparatorPanel5.Location.X - num, SeparatorPanel5.Location.Y);
	}

	private void UpdateTitle()
	{
		string @string = LanguageService.GetString("Common.Event");
		if (allDayEventCheck.Checked)
		{
			// All-day items use the "TaskReminder" label instead of "Event".
			@string = LanguageService.GetString("Modules.Calendar.Item.TaskReminder");
		}
		// Gives "<subject> | <label>", or "Untitled" in place of an empty subject.
		string text = ((!string.IsNullOrEmpty(SubjectEdit.Text)) ? (SubjectEdit.Text + " | " + @string) : (LanguageService.GetString("Common.Untitled") + " | " + @string));
		if (isShared)
		{
			// For a shared calendar the title is wrapped with the value that the Calendar module
			// returns for "GetGoogleCalendar". The cast assumes a string parameter result.
			PELDEBEX.Client.Framework.Default.EventArgs.ParameterEventArgs<string> parameterEventArgs = (PELDEBEX.Client.Framework.Default.EventArgs.ParameterEventArgs<string>)PELDEBEX.Client.Framework.ModuleInfoCollection.InstanceOf()["Calendar"].PrimaryModule.PerformAction("GetGoogleCalendar", this, null);
			text = LanguageService.GetString("Modules.Calendar.Appointment.Form.GoogleCalendar", text, parameterEventArgs.Value);
		}
		Text = text;
	}

	private void LoadFieldsFromController()
	{
		allDayEventCheck.Checked = controller.AllDay;
		LoadDateTimeEditors();
		// Occurrences and changed or deleted occurrences cannot change recurrence; only a pattern
		// or a plain appointment can.
		recurrenceButton.Enabled = appointment.Type != DevExpress.XtraScheduler.AppointmentType.DeletedOccurrence && appointment.Type != DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence && appointment.Type != DevExpress.XtraScheduler.AppointmentType.Occurrence;
		isRecurring = (appointment.Type == DevExpress.XtraScheduler.AppointmentType.Pattern);
		recurrenceButton.Checked = isRecurring;
		recurrenceButton.Text = (isRecurring ? LanguageService.GetString("Modules.Calendar.Appointment.EditRecurringEvent") : LanguageService.GetString("Modules.Calendar.Appointment.MakeRecurring"));
		// A pattern's times come from its recurrence, so all date and time editors are locked.
		if (appointment.Type == DevExpress.XtraScheduler.AppointmentType.Pattern)
		{
			allDayEventCheck.Enabled = false;
			startTimeCombo.Enabled = false;
			endTimeCombo.Enabled = false;
			startDateEdit.Enabled = false;
			endDateEdit.Enabled = false;
		}
		SubjectEdit.Text = controller.Subject;
		LocationEdit.Text = controller.Location;
		statusEdit.AppointmentStatus = GetAppointmentStorage().Statuses.GetById(controller.StatusKey);
		labelEdit.AppointmentLabel = GetAppointmentStorage().Labels.GetById(controller.LabelKey);
		resourceEdit.ResourceId = controller.ResourceId;
		labelEdit.Storage = baseScheduler.Storage;
		statusEdit.Storage = baseScheduler.Storage;
		resourceEdit.Storage = baseScheduler.Storage;
		UpdateTitle();
	}

	private void LoadDateTimeEditors()
	{
		// Skipped while IsUpdating() is true. The finally keeps EndUpdate paired with BeginUpdate
		// even if an assignment throws.
		if (IsUpdating())
		{
			return;
		}
		BeginUpdate();
		try
		{
			startDateEdit.EditValue = controller.DisplayStart.Date;
			endDateEdit.EditValue = controller.DisplayEnd.Date;
			// Times are shown in the short time format of the current culture.
			startTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(controller.DisplayStart.TimeOfDay);
			endTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(controller.DisplayEnd.TimeOfDay);
			allDayEventCheck.Checked = controller.AllDay;
			startTimeCombo.Enabled = !controller.AllDay;
			endTimeCombo.Enabled = !controller.AllDay;
		}
		finally
		{
			EndUpdate();
		}
	}

	private void LoadReminderTimes(out int appointmentTimeBeforeStart1, out int appointmentTimeBeforeStart2, out int appointmentTimeBeforeStart3)
	{
		// -1 means no reminder of that type. Note the order of the outputs: 1 is email, 2 is SMS
		// and 3 is popup.
		appointmentTimeBeforeStart1 = -1;
		appointmentTimeBeforeStart2 = -1;
		appointmentTimeBeforeStart3 = -1;
		// Without a calendar only the email reminder controls are reset; the stored times keep
		// their old values.
		if (CurrentCalendar == null)
		{
			EmailReminderEnabled.Checked = false;
			EmailReminderCombo.Enabled = false;
			return;
		}
		System.Collections.Generic.IList<PELDEBEX.ServerCluster.Calendar.Reminder> reminders = CurrentCalendar.Reminders;
		// A null list returns the -1 values without updating the stored times.
		if (reminders == null)
		{
			return;
		}
		// With several reminders of one type, the last one wins.
		foreach (PELDEBEX.ServerCluster.Calendar.Reminder item in reminders)
		{
			if (item.ReminderType == PELDEBEX.ServerCluster.Entity.ReminderType.Popup)
			{
				appointmentTimeBeforeStart3 = System.Convert.ToInt32(item.TimeBeforeStart);
			}
			else if (item.ReminderType == PELDEBEX.ServerCluster.Entity.ReminderType.Email)
			{
				appointmentTimeBeforeStart1 = System.Convert.ToInt32(item.TimeBeforeStart);
			}
			else if (item.ReminderType == PELDEBEX.ServerCluster.Entity.ReminderType.Sms)
			{
				appointmentTimeBeforeStart2 = System.Convert.ToInt32(item.TimeBeforeStart);
			}
		}
		EmailTimeBeforeStart = appointmentTimeBeforeStart1;
		SMSTimeBeforeStart = appointmentTimeBeforeStart2;
		PopupTimeBeforeStart = appointmentTimeBeforeStart3;
	}

	private static PELDEBEX.ServerCluster.Calendar.Reminder FindReminder(PELDEBEX.ServerCluster.Calendar.CalendarLong calendar, PELDEBEX.ServerCluster.Entity.ReminderType reminderType)
	{
		if (calendar != null)
		{
			System.Collections.Generic.IList<PELDEBEX.ServerCluster.Calendar.Reminder> reminders = calendar.Reminders;
			if (reminders != null)
			{
				// The first reminder of the requested type wins. A null calendar or a null list
				// gives null.
				foreach (PELDEBEX.ServerCluster.Calendar.Reminder item in reminders)
				{
					if (item.ReminderType == reminderType)
					{
						return item;
					}
				}
			}
		}
		return null;
	}
}
