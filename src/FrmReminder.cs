/*
 * Reminder window built on the scheduler's reminders form. The constructor sets the localized
 * title and subscribes to scheduler, form and language events, which Dispose later removes.
 * Snooze, dismiss, dismiss all and open each first check that the client is connected; if it is
 * not, they warn and return without calling the base action. Snooze and dismiss also rewrite the
 * Popup reminders of the CalendarLong stored in the appointment's custom field before the base
 * form acts. Closing only hides the window while reminders remain.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Forms;

using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public sealed class FrmReminder : RemindersForm
	{
		private System.ComponentModel.IContainer components;

		public FrmReminder(SchedulerControl scheduler)
			: base(scheduler)
		{
			InitializeComponent();
			PrepareControls();
			RegisterEvents();
		}

		private void RegisterEvents()
		{
			SchedulerControl.RemindersFormDefaultAction += SchedulerControl_RemindersFormDefaultAction;
			this.Load += new System.EventHandler(this.FrmReminder_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmReminder_Closing);
			LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageChanged);
		}

		/// <summary>
		/// Marking the event handled stops the scheduler from carrying out its own default action
		/// for the reminders form.
		/// </summary>
		private void SchedulerControl_RemindersFormDefaultAction(object sender, RemindersFormDefaultActionEventArgs e)
		{
			e.Handled = true;
		}

		private void FrmReminder_Load(object sender, EventArgs e)
		{

			// The start label is rebuilt from the text that begins two characters after the first
			// colon, so for "Start: x" with the colon at index 5, parsing begins at index 7. If
			// parsing fails, the label is left as it was.
			int startSeparatorIndex = lblStart.Text.IndexOf(':');
			if(DateTime.TryParse(lblStart.Text.Substring(startSeparatorIndex + 2),out DateTime startDateTime))
			{
				lblStart.Text = string.Format("{0} {1}",LanguageService.GetString(StringId.Attributes_StartDate), startDateTime);
			}
		}

		private void FrmReminder_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Hiding and cancelling keeps this form instance alive while reminders are still
			// pending, instead of disposing it.
			if (HasReminders)
			{
				this.Hide();
				e.Cancel = true;
			}
		}

		protected override void SnoozeReminder(DevExpress.XtraScheduler.Reminder reminder)
		{
			if (!Global.IsClientConnected)
			{
				PELDEBEXMessageBox.Show(LanguageService.GetString(StringId.Msg_NoConnection), LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			CalendarLong calendarLong = reminder.Appointment.CustomFields[CalendarConstant.CALENDARITEMCUSTOMFIELD] as CalendarLong;
			if(calendarLong != null && calendarLong.Reminders != null)
			{
				TimeSpan snooze = (TimeSpan)cbSnooze.EditValue;
				int beforeStart;
				// A positive snooze sets the offset so the reminder falls that long after now:
				// with start 10:00, now 9:40 and a 5-minute snooze, the offset is 20 - 5 = 15
				// minutes before start. A zero or negative value is taken as a lead time before
				// the start, so -15 minutes gives 15.
				if (snooze > TimeSpan.Zero) 
				{
					beforeStart = (int)(calendarLong.Calendar.StartTime - DateTime.Now - snooze).TotalMinutes;
				}
				else
				{
					beforeStart = -(int)snooze.TotalMinutes;
				}

				// Only Popup reminders get the new offset; reminders of other types keep their
				// own timing.
				foreach (PELDEBEX.ServerCluster.Calendar.Reminder element in calendarLong.Reminders)
				{
					if (element.ReminderType == ReminderType.Popup)
					{
						element.TimeBeforeStart = beforeStart;
					}
				}
			}
            
            // The base snooze runs even when no CalendarLong is stored, in which case no stored
            // reminder is changed.
            base.SnoozeReminder(reminder);
		}

		protected override void DismissReminder(DevExpress.XtraScheduler.Reminder reminder)
		{
			if (!Global.IsClientConnected)
			{
				PELDEBEXMessageBox.Show(LanguageService.GetString(StringId.Msg_NoConnectionDuringToRemoveReminder), LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			CalendarLong calendarLong = reminder.Appointment.CustomFields[CalendarConstant.CALENDARITEMCUSTOMFIELD] as CalendarLong;
			if (calendarLong != null && calendarLong.Reminders != null)
			{
				// Dismissing removes only the Popup reminders from the stored event and keeps the
				// other types.
				calendarLong.Reminders = calendarLong.Reminders.Where(item => item.ReminderType != ReminderType.Popup).ToList();
			}

			base.DismissReminder(reminder);
		}

		protected override void DismissAll()
		{
			if (!Global.IsClientConnected)
			{
				PELDEBEXMessageBox.Show(LanguageService.GetString(StringId.Msg_NoConnectionDuringToRemoveReminder), LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Unlike DismissReminder, this leaves the stored reminders of the events unchanged.
			base.DismissAll();
		}

		protected override void OpenSelectedItem()
		{
			if (!Global.IsClientConnected)
			{
				PELDEBEXMessageBox.Show(LanguageService.GetString(StringId.Msg_NoConnectionDuringRefreshEntity), LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

            base.OpenSelectedItem();
		}

		private void LanguageChanged(object sender, string cultureName)
		{
			// The language event may be raised off the UI thread, so the title update is posted to
			// the form's thread without waiting.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() =>
				{
					PrepareControls();
				}));
				return;
			}

			PrepareControls();
		}

		private void PrepareControls()
		{
			this.Text = LanguageService.GetString(StringId.FormReminders);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing both handlers stops LanguageService and the scheduler from keeping
				// references to this form after it is disposed.
				LanguageService.LanguageChanged -= new LanguageChangedDlg(LanguageChanged);
				SchedulerControl.RemindersFormDefaultAction -= SchedulerControl_RemindersFormDefaultAction;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
