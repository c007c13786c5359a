/*
 * Keeps an appointment editor's controls and its scheduler controller in step: date and time
 * editors, the all-day flag, recurrence, status, reminders, attendees, tab panels and the details
 * toggle. Handlers that write editors from code wrap those writes in BeginUpdate/EndUpdate, so the
 * change events they raise return early through IsUpdating instead of writing the controller
 * again. Start and end are always rebuilt as the editor date plus the parsed time combo, and end
 * edits that fall before the start are rolled back to the controller's value. Each reminder
 * property maps a minute count, with -1 meaning off, onto the nearest combo option.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Access.Cache.Shared;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.FormLibrary;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraGrid.Views.Grid;
using PELDEBEX.Library.WindowsAPI;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Microsoft.Extensions.Logging;
namespace PELDEBEX.Library.BaseSchedulerControl
{
	public partial class FrmEditAppointment : XtraForm
	{
		/// <summary>
		/// Minutes before start for the e-mail reminder, or -1 when off. The setter rounds up to
		/// the first combo option whose duration is at least the value, and stores that option's
		/// minutes, not the value given. For example, options of 5, 10 and 15 minutes with a value
		/// of 12 select 15 and store 15. If no option is long enough, the combo stays empty and the
		/// field keeps its previous value.
		/// </summary>
		public int EmailTimeBeforeStart
		{
			get
			{
				return emailTimeBeforeStart;
			}
			set
			{
				if (value == -1)
				{
					EmailReminderEnabled.Checked = false;
					EmailReminderCombo.Enabled = false;
					EmailReminderCombo.SelectedItem = null;
					emailTimeBeforeStart = -1;
				}
				else
				{
					EmailReminderEnabled.Checked = true;
					EmailReminderCombo.Enabled = true;
					EmailReminderCombo.SelectedItem = null;
					TimeSpan timeSpan = TimeSpan.FromMinutes(value);
					foreach (ReminderOption timeBeforeStart in EmailReminderCombo.Properties.Items)
					{
						if (timeSpan <= timeBeforeStart.GetDuration())
						{
							EmailReminderCombo.SelectedItem = timeBeforeStart;
							break;
						}
					}
					if (EmailReminderCombo.SelectedItem != null)
					{
						emailTimeBeforeStart = (int)((ReminderOption)EmailReminderCombo.SelectedItem).GetDuration().TotalMinutes;
					}
				}
			}
		}
		/// <summary>
		/// Same mapping as EmailTimeBeforeStart, applied to the SMS check box and combo.
		/// </summary>
		public int SMSTimeBeforeStart
		{
			get
			{
				return smsTimeBeforeStart;
			}
			set
			{
				if (value == -1)
				{
					smsReminderCheck.Checked = false;
					smsReminderCombo.Enabled = false;
					smsReminderCombo.SelectedItem = null;
					smsTimeBeforeStart = -1;
				}
				else
				{
					smsReminderCheck.Checked = true;
					smsReminderCombo.Enabled = true;
					smsReminderCombo.SelectedItem = null;
					TimeSpan timeSpan = TimeSpan.FromMinutes(value);
					foreach (ReminderOption timeBeforeStart in smsReminderCombo.Properties.Items)
					{
						if (timeSpan <= timeBeforeStart.GetDuration())
						{
							smsReminderCombo.SelectedItem = timeBeforeStart;
							break;
						}
					}
					if (smsReminderCombo.SelectedItem != null)
					{
						smsTimeBeforeStart = (int)((ReminderOption)smsReminderCombo.SelectedItem).GetDuration().TotalMinutes;
					}
				}
			}
		}
		/// <summary>
		/// Same mapping as EmailTimeBeforeStart, applied to the popup reminder check box and combo.
		/// </summary>
		public int PopupTimeBeforeStart
		{
			get
			{
				return popupTimeBeforeStart;
			}
			set
			{
				if (value == -1)
				{
					popupReminderCheck.Checked = false;
					popupReminderCombo.Enabled = false;
					popupReminderCombo.SelectedItem = null;
					popupTimeBeforeStart = -1;
				}
				else
				{
					popupReminderCheck.Checked = true;
					popupReminderCombo.Enabled = true;
					popupReminderCombo.SelectedItem = null;
					TimeSpan timeSpan = TimeSpan.FromMinutes(value);
					foreach (ReminderOption timeBeforeStart in popupReminderCombo.Properties.Items)
					{
						if (timeSpan <= timeBeforeStart.GetDuration())
						{
							popupReminderCombo.SelectedItem = timeBeforeStart;
							break;
						}
					}
					if (popupReminderCombo.SelectedItem != null)
					{
						popupTimeBeforeStart = (int)((ReminderOption)popupReminderCombo.SelectedItem).GetDuration().TotalMinutes;
					}
				}
			}
		}
		/// <summary>
		/// The controller's AllDay is set before the editors change, so the Start and End written
		/// at the end of the try block follow the new mode.
		/// </summary>
		private void AllDayCheckedChanged(object sender, EventArgs e)
		{
			if (IsUpdating())
			{
				return;
			}
			this.controller.AllDay = this.allDayEventCheck.Checked;
			try
			{
				BeginUpdate();
				// Turning all-day on puts both dates and both times at midnight of the start day.
				// For example, a start of 14:30 on the 5th gives start and end of 00:00 on the
				// 5th.
				if (this.allDayEventCheck.Checked)
				{
					DateTime dateTime = this.startDateEdit.DateTime;
					DateTime dateTime2 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
					this.startDateEdit.DateTime = (this.endDateEdit.DateTime = dateTime2);
					// The time combos hold short time strings, and SchedulerUtils.ToTimeSpan
					// parses them back when Start and End are rebuilt.
					this.startTimeCombo.EditValue = (this.endTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(dateTime2.TimeOfDay));
				}
				else
				{
					this.startDateEdit.DateTime = StartTime;
					this.endDateEdit.DateTime = EndTime;
					this.startTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(StartTime.TimeOfDay);
					this.endTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(EndTime.TimeOfDay);
				}
				this.controller.Start = this.startDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(this.startTimeCombo);
				this.controller.End = this.endDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(this.endTimeCombo);
			}
			finally
			{
				EndUpdate();
			}
			// After EndUpdate the count is back to zero unless an outer update is still open, so
			// the status is only synced when this handler is not nested.
			if (!IsUpdating())
			{
				setAppointmentStatus();
			}
			LoadDateTimeEditors();
			UpdateTitle();
		}
		/// <summary>
		/// Checking the box resets the popup combo every time, even if it already had a selection.
		/// Index 2 is the fallback, and it is replaced by the option that exactly matches
		/// Global.ReminderTime when one exists.
		/// </summary>
		private void PopupReminderCheckedChanged(object sender, EventArgs e)
		{
			if (this.popupReminderCheck.Checked)
			{
				this.popupReminderCombo.Enabled = true;
				foreach (ReminderOption timeBeforeStart in this.popupReminderCombo.Properties.Items)
				{
					this.popupReminderCombo.SelectedIndex = 2;
					TimeSpan timeSpan = TimeSpan.FromMinutes((double)Global.ReminderTime);
					if (timeBeforeStart.GetDuration() == timeSpan)
					{
						this.popupReminderCombo.SelectedItem = timeBeforeStart;
						return;
					}
				}
				return;
			}
			this.popupReminderCombo.Enabled = false;
			this.popupReminderCombo.SelectedIndex = -1;
		}
		/// <summary>
		/// Even during an update, the editors are reloaded and the conflict text is refreshed. Only
		/// the write to the controller is skipped.
		/// </summary>
		private void StartTimeChanged(object sender, EventArgs e)
		{
			if (!IsUpdating())
			{
				this.controller.Start = this.startDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(this.startTimeCombo);
				// End is read back from the controller as well, so EndTime matches whatever the
				// controller holds after the start change.
				StartTime = this.controller.Start;
				EndTime = this.controller.End;
			}
			LoadDateTimeEditors();
			UpdateConflictText();
		}
		private void EndTimeChanged(object sender, EventArgs e)
		{
			if (IsUpdating())
			{
				return;
			}
			// An end earlier than the start is refused: the combo is set back to the controller's
			// current end time, so the controller's End never precedes Start through this path.
			if (IsEndAfterStart())
			{
				this.controller.End = this.endDateEdit.DateTime + SchedulerUtils.ToTimeSpan(this.endTimeCombo);
			}
			else
			{
				this.endTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(this.controller.End.TimeOfDay);
			}
			EndTime = this.controller.End;
			UpdateConflictText();
		}
		/// <summary>
		/// Mirrors StartTimeChanged for the date editor, combining the new date with the unchanged
		/// start time.
		/// </summary>
		private void StartDateChanged(object sender, EventArgs e)
		{
			if (!IsUpdating())
			{
				this.controller.Start = this.startDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(this.startTimeCombo);
				StartTime = this.controller.Start;
				EndTime = this.controller.End;
			}
			LoadDateTimeEditors();
			UpdateConflictText();
		}
		private void EndDateChanged(object sender, EventArgs e)
		{
			if (IsUpdating())
			{
				return;
			}
			// An end date that would put the end before the start is reverted to the controller's
			// end date.
			if (IsEndAfterStart())
			{
				this.controller.End = this.endDateEdit.DateTime + SchedulerUtils.ToTimeSpan(this.endTimeCombo);
			}
			else
			{
				this.endDateEdit.EditValue = this.controller.End.Date;
			}
			EndTime = this.controller.End;
			UpdateConflictText();
		}
		private void SelectAttendees(object sender, EventArgs e)
		{
			// User entries are replaced in place by their contacts before the dialog opens. That
			// change stays in LinkedEmails even if the dialog is cancelled.
			ResolveContactEntities(this.LinkedEmails);
			using (FrmAddressBook frmAddressBook = new FrmAddressBook())
			{
				frmAddressBook.InitEntities(this.LinkedEmails);
				if (frmAddressBook.ShowDialog() == DialogResult.OK)
				{
					this.LinkedEmails = frmAddressBook.SelectedItems;
					RebuildRecipientLabels();
				}
			}
		}
		/// <summary>
		/// The two tab buttons act as an exclusive pair. Each handler detaches the other's handler
		/// while unchecking it, so unchecking the scheduling button does not run
		/// SchedulingTabChanged and bounce the panels back.
		/// </summary>
		private void MainTabChanged(object sender, EventArgs e)
		{
			if (schedulingTabButton.Checked)
			{
				schedulingTabButton.CheckedChanged -= SchedulingTabChanged;
				schedulingTabButton.Checked = false;
				schedulingTabButton.CheckedChanged += SchedulingTabChanged;
			}
			mainTabButton.Checked = true;
			m_pnlMain.BringToFront();
			m_pnlScheduling.SendToBack();
		}
		private void OnSchedulingSend(object sender, EventArgs e)
		{
			SaveAppointment(true);
		}
		/// <summary>
		/// The event may arrive on a thread other than the form's. BeginInvoke queues RefreshView
		/// on the UI thread without waiting for it.
		/// </summary>
		private void OnLanguageChanged(object sender, string language)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new Action(RefreshView));
				return;
			}
			RefreshView();
		}
		private void RefreshView()
		{
			LocalizeControls();
		}
		private void ShowAttendeeForm(object sender, EventArgs e)
		{
			using (FrmAttendee frmAttendee = new FrmAttendee(this.CurrentCalendar.Calendar))
			{
				frmAttendee.ShowDialog(this);
			}
		}
		/// <summary>
		/// Unlike the popup handler, an existing selection is kept. Only an empty combo gets index
		/// 2 or the option matching Global.ReminderTime.
		/// </summary>
		private void EmailReminderCheckedChanged(object sender, EventArgs e)
		{
			EmailReminderCombo.Enabled = EmailReminderEnabled.Checked;
			if (EmailReminderEnabled.Checked)
			{
				if (EmailReminderCombo.SelectedIndex == -1)
				{
					EmailReminderCombo.SelectedIndex = 2;
					foreach (ReminderOption obj in EmailReminderCombo.Properties.Items)
					{
						TimeSpan timeSpan = obj.GetDuration();
						TimeSpan timeSpan2 = TimeSpan.FromMinutes((double)Global.ReminderTime);
						if (timeSpan == timeSpan2)
						{
							EmailReminderCombo.SelectedItem = obj;
							return;
						}
					}
					return;
				}
			}
			else
			{
				EmailReminderCombo.SelectedIndex = -1;
			}
		}
		/// <summary>
		/// An empty SMS combo defaults to index 1. No global reminder time is consulted.
		/// </summary>
		private void SmsReminderCheckedChanged(object sender, EventArgs e)
		{
			smsReminderCombo.Enabled = smsReminderCheck.Checked;
			if (smsReminderCheck.Checked)
			{
				if (smsReminderCombo.SelectedIndex == -1)
				{
					smsReminderCombo.SelectedIndex = 1;
					return;
				}
			}
			else
			{
				smsReminderCombo.SelectedIndex = -1;
			}
		}
		private void ShowDefaultCursor(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
		}
		private void ShowHandCursor(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
		}
		/// <summary>
		/// The sender's Tag must hold an EntityEmail, and other tags are ignored. Exceptions are
		/// logged, including a sender that is not a LabelControl.
		/// </summary>
		private void OpenEmailEntity(object signer, EventArgs eventArgs)
		{
			try
			{
				EntityEmail entityEmail = ((LabelControl)signer).Tag as EntityEmail;
				if (entityEmail == null)
				{
					return;
				}
				this.pendingEntity = new Entity(entityEmail.EntityType, entityEmail.Id);
				OpenEntity(this.pendingEntity);
			}
			catch (Exception e)
			{
				logger.LogError(e, CustomFieldNames.StringResources.Get(11720));
			}
		}
		/// <summary>
		/// The schedule preview is refreshed before its panel is brought to the front.
		/// </summary>
		private void SchedulingTabChanged(object sender, EventArgs e)
		{
			if (mainTabButton.Checked)
			{
				mainTabButton.CheckedChanged -= MainTabChanged;
				mainTabButton.Checked = false;
				mainTabButton.CheckedChanged += MainTabChanged;
			}
			schedulingTabButton.Checked = true;
			RefreshSchedulePreview();
			m_pnlMain.SendToBack();
			m_pnlScheduling.BringToFront();
		}
		private void CaptureDescription(object sender, EventArgs e)
		{
			// The refresh timer is switched off whenever this runs, including later activations
			// that keep the existing baseline.
			refreshTimer.Enabled = false;
			// A later activation keeps the body first captured as the baseline.
			if (descriptionHtml == null)
			{
				descriptionHtml = this.descriptionEditor.Html;
			}
		}
		/// <summary>
		/// Toggles detailsVisible and swaps the send button, the labels and the image index. When
		/// expanding while the scheduling tab is active, checking mainTabButton raises
		/// MainTabChanged, which brings the main panel forward after LayoutControls has run.
		/// </summary>
		private void ToggleDetailsClicked(object sender, EventArgs e)
		{
			if (!detailsVisible)
			{
				sendButton.Visible = true;
				this.toButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(11768));
				detailsVisible = true;
				this.AddEmailButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(11804));
				this.AddEmailButton.ImageIndex = 0;
				LayoutControls();
				if (!this.mainTabButton.Checked)
				{
					this.mainTabButton.Checked = true;
					return;
				}
			}
			else
			{
				sendButton.Visible = false;
				this.toButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(11878));
				detailsVisible = false;
				this.AddEmailButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9348));
				this.AddEmailButton.ImageIndex = 2;
				LayoutControls();
			}
		}
		/// <summary>
		/// All-day flag, start, end, time zone and the edited copy are captured first, so a
		/// cancelled or removed recurrence can restore them.
		/// </summary>
		private void EditRecurrence()
		{
			if (!this.baseScheduler.SupportsRecurrence)
			{
				return;
			}
			bool allDay = this.controller.AllDay;
			DateTime start1 = this.controller.Start;
			DateTime end1 = this.controller.End;
			string timeZoneId1 = this.controller.TimeZoneId;
			DevExpress.XtraScheduler.Appointment editedAppointmentCopy1 = this.controller.EditedAppointmentCopy;
			// An all-day appointment whose recurrence uses a non-local time zone is switched to a
			// timed one in that zone, keeping the same Start and End, before
			// PrepareToRecurrenceEdit is called.
			if (editedAppointmentCopy1.RecurrenceInfo != null && editedAppointmentCopy1.RecurrenceInfo.TimeZoneId != TimeZoneInfo.Local.Id && this.controller.AllDay)
			{
				DateTime start2 = this.controller.Start;
				DateTime end2 = this.controller.End;
				this.controller.AllDay = false;
				this.controller.TimeZoneId = editedAppointmentCopy1.RecurrenceInfo.TimeZoneId;
				this.controller.Start = start2;
				this.controller.End = end2;
			}
			DevExpress.XtraScheduler.Appointment appointment = this.controller.PrepareToRecurrenceEdit();
			TimeZoneInfo tzi;
			using (AppointmentRecurrenceForm appointmentRecurrenceForm =
				new AppointmentRecurrenceForm(appointment, this.baseScheduler.OptionsView.FirstDayOfWeek, this.controller))
			{
				appointmentRecurrenceForm.LookAndFeel.ParentLookAndFeel = base.LookAndFeel.ParentLookAndFeel;
				DialogResult dialogResult = appointmentRecurrenceForm.ShowDialog(this);
				// Abort removes the recurrence and unlocks the date editors. Abort and any other
				// result except OK restore the all-day values and time zone saved before editing began.
				if (dialogResult == DialogResult.Abort)
				{
					this.controller.RemoveRecurrence();
					isRecurring = false;
					if (allDay)
					{
						this.controller.TimeZoneId = timeZoneId1;
						this.controller.AllDay = true;
						this.controller.Start = start1;
						this.controller.End = end1.AddDays(-1.0);
						this.controller.End = end1;
					}
				}
				else
				{
					if (dialogResult != DialogResult.OK)
					{
						if (allDay)
						{
							this.controller.TimeZoneId = timeZoneId1;
							this.controller.AllDay = true;
							this.controller.Start = start1;
							this.controller.End = end1.AddDays(-1.0);
							this.controller.End = end1;
						}
					}
					else
					{
						string timeZoneId = appointment.TimeZoneId;
						// A blank time zone id falls back to the local zone.
						// FindSystemTimeZoneById throws for an id the system does not know.
						tzi = TimeZoneInfo.FindSystemTimeZoneById(string.IsNullOrWhiteSpace(timeZoneId) ? TimeZoneInfo.Local.Id : timeZoneId);
						DateTime dateTime = TimeZoneInfo.ConvertTimeFromUtc(appointment.Start.ToUniversalTime(), tzi);
						// The result counts as all-day when the duration is a whole number of days
						// and the start is midnight in the appointment's zone. For example, a
						// 00:00 start lasting 172800 seconds gives 172800 % 86400 = 0, so it is
						// all-day, while a 09:00 start is not.
						bool flag = (int)appointment.Duration.TotalSeconds % (int)TimeSpan.FromDays(1.0).TotalSeconds == 0 && dateTime.TimeOfDay == TimeSpan.Zero;
						this.controller.ApplyRecurrence(appointment);
						if (flag)
						{
							this.controller.AllDay = true;
							this.controller.Start = dateTime;
							DateTime dateTime2 = dateTime.Add(appointment.Duration);
							this.controller.End = dateTime2.AddDays(-1.0);
							this.controller.End = dateTime2;
						}
						// ApplyRecurrence may replace the edited copy. If it did, all fields are
						// reloaded from the controller.
						if (this.controller.EditedAppointmentCopy != editedAppointmentCopy1)
						{
							LoadFieldsFromController();
						}
						isRecurring = true;
					}
				}
			}
			LoadDateTimeEditors();
			// isRecurring is a field, so a cancelled dialog keeps the previous recurring state. A
			// recurring appointment locks every date and time editor, and otherwise the time
			// combos are enabled only when the appointment is not all-day.
			if (isRecurring)
			{
				BeginUpdate();
				this.allDayEventCheck.Enabled = false;
				this.startDateEdit.Enabled = false;
				this.endDateEdit.Enabled = false;
				this.startTimeCombo.Enabled = false;
				this.endTimeCombo.Enabled = false;
				EndUpdate();
				return;
			}
			this.allDayEventCheck.Enabled = true;
			this.startDateEdit.Enabled = true;
			this.endDateEdit.Enabled = true;
			this.startTimeCombo.Enabled = !this.controller.AllDay;
			this.endTimeCombo.Enabled = !this.controller.AllDay;
		}
		/// <summary>
		/// A nesting counter. While above zero, IsUpdating is true and handlers ignore change
		/// events raised by code.
		/// </summary>
		private void BeginUpdate()
		{
			this.updateCount++;
		}
		/// <summary>
		/// The counter never drops below zero, so an extra EndUpdate call does nothing.
		/// </summary>
		private void EndUpdate()
		{
			if (this.updateCount > 0)
			{
				this.updateCount--;
			}
		}
		/// <summary>
		/// Only Contact, Customer, Employee and TradeRoom entities are opened, and any other type
		/// returns silently. The first action switches the main window's navigation bar, and the
		/// second shows the found item.
		/// </summary>
		private void OpenEntity(Entity entity)
		{
			try
			{
				IEntityItem entityItem = CommonDB.GetEntityItem(entity);
				if (entityItem == null)
				{
					// Shown when CommonDB finds no item for the entity.
					PELDEBEXMessageBox.Show(LanguageService.GetString(CustomFieldNames.StringResources.Get(11918)), LanguageService.GetString(CustomFieldNames.StringResources.Get(12012)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				NavBarItemType navBarItemType;
				if (entity.EntityType == EntityType.Contact)
				{
					navBarItemType = NavBarItemType.Contact;
				}
				else if (entity.EntityType == EntityType.Customer)
				{
					navBarItemType = NavBarItemType.Customer;
				}
				else if (entity.EntityType == EntityType.Employee)
				{
					navBarItemType = NavBarItemType.Employee;
				}
				else if (entity.EntityType == EntityType.TradeRoom)
				{
					navBarItemType = NavBarItemType.TradeRoom;
				}
				else
				{
					return;
				}
				SelectItemsArgs selectItemsArgs = new SelectItemsArgs(entity.EntityType, new IEntityItem[] { entityItem });
				Actions.PerformAction(CustomFieldNames.StringResources.Get(12098), CustomFieldNames.StringResources.Get(12154), Global.FrmMain, new ShowNavBarItemArgs(navBarItemType));
				Actions.PerformAction("DevBar_BS_Common", "DevBar_BS_Common_View", this, selectItemsArgs);
			}
			catch (Exception e)
			{
				logger.LogError(e, CustomFieldNames.StringResources.Get(12328));
			}
		}
		/// <summary>
		/// Compares the full start and end taken from the editors, not from the controller. Equal
		/// values pass, so a zero-length appointment is allowed.
		/// </summary>
		private bool IsEndAfterStart()
		{
			DateTime d = this.startDateEdit.DateTime + SchedulerUtils.ToTimeSpan(this.startTimeCombo);
			DateTime d2 = this.endDateEdit.DateTime + SchedulerUtils.ToTimeSpan(this.endTimeCombo);
			return d2 >= d;
		}
		/// <summary>
		/// The controller may adjust the chosen status. The editor is written only when the
		/// returned status differs from the one it holds.
		/// </summary>
		private void setAppointmentStatus()
		{
			DevExpress.XtraScheduler.IAppointmentStatus appointmentStatus = this.statusEdit.AppointmentStatus;
			if (appointmentStatus == null)
			{
				return;
			}
			DevExpress.XtraScheduler.IAppointmentStatus appointmentStatus2 = this.controller.UpdateStatus(appointmentStatus);
			if (appointmentStatus2 != appointmentStatus)
			{
				this.statusEdit.AppointmentStatus = appointmentStatus2;
			}
		}
		/// <summary>
		/// Only User entries are changed. Each is rewritten in place with the id, type, address,
		/// name and system flag of the contact linked to that user, and all other entries pass
		/// through untouched.
		/// </summary>
		private void ResolveContactEntities(IEnumerable<EntityEmail> enumerable)
		{
			foreach (EntityEmail entityEmail in enumerable)
			{
				if (entityEmail.EntityType == EntityType.User)
				{
					Guid guid = ServerProvider.Server.ContactDB.ReadContactIdFromUserId(Global.LoginUserId, entityEmail.Id);
					IEntityItem entityItem = CommonDB.GetEntityItem(new Entity(EntityType.Contact, guid));
					// A user without a readable contact stays the user entry.
					if (entityItem == null)
					{
						continue;
					}
					entityEmail.Id = entityItem.Id;
					entityEmail.EntityType = entityItem.EntityType;
					entityEmail.EmailAddress = entityItem.EmailAddress;
					entityEmail.Name = entityItem.Name;
					entityEmail.IfSystem = entityItem.IfSystem;
				}
			}
		}
		/// <summary>
		/// Copies the scheduler control's start and end into the four editors without opening an
		/// update. Unless an update is already in progress, the change handlers therefore run and
		/// push the values into the controller.
		/// </summary>
		private void LoadFromScheduler(object sender, EventArgs e)
		{
			startDateEdit.EditValue = schedulerControl.StartDate.Date;
			endDateEdit.EditValue = schedulerControl.EndDate.Date;
			startTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(schedulerControl.StartDate.TimeOfDay);
			endTimeCombo.EditValue = SchedulerUtils.ToShortTimeString(schedulerControl.EndDate.TimeOfDay);
		}
	}
}
