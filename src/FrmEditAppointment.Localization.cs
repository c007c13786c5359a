/*
 * Sets the visible text of the appointment editor's labels, buttons, check boxes and group boxes,
 * and fills its email, popup and SMS reminder combos. It also disposes the form. Most captions
 * come from a numeric key looked up in CustomFieldNames.StringResources and then translated by
 * LanguageService.GetString. Two captions also depend on form state (HasCalendar and
 * detailsVisible), so the result of LocalizeControls depends on when it is called. Dispose
 * detaches OnLanguageChanged from LanguageService.LanguageChanged before it releases the designer
 * components.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.Library;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public partial class FrmEditAppointment : XtraForm
	{
		private void LocalizeControls()
		{
			// The title joins three pieces. The first and last are translated, but the middle
			// resource string is inserted as is, with no call to LanguageService.GetString.
			Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9992)) + CustomFieldNames.StringResources.Get(9982) + LanguageService.GetString(CustomFieldNames.StringResources.Get(9940));
			organizerLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12378));
			subjectLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12426));
			locationLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12470));
			categoryLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12516));
			startLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(1658));
			dateLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(1706));
			statusLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12566));
			ownerLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12634));
			ConflictLabel.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12680));
			saveButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12728));
			// The caption depends on HasCalendar at the time of the call. If HasCalendar changes
			// later, this caption stays the same until LocalizeControls runs again.
			sendButton.Text = (HasCalendar ? LanguageService.GetString(CustomFieldNames.StringResources.Get(12804)) : LanguageService.GetString(CustomFieldNames.StringResources.Get(1618)));
			schedulingTabButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12856));
			trackingButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12908));
			AddEmailButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9348));
			cancelButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(7208));
			deleteButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(12956));
			recurrenceButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9114));
			mainTabButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9886));
			// Unlike the other captions, this one chooses between two resource keys before
			// translating. The choice follows the detailsVisible field, so the button text
			// reflects whether details were visible when this method ran.
			toButton.Text = LanguageService.GetString(detailsVisible ? CustomFieldNames.StringResources.Get(11768) : CustomFieldNames.StringResources.Get(11878));
			allDayEventCheck.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13000));
			privateCheck.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13070));
			EmailReminderEnabled.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13154));
			popupReminderCheck.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13196));
			allDayCheck.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13236));
			smsReminderCheck.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13312));
			m_grpReminder.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13350));
			m_grpDetails.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(13398));
			// Clearing first means each call replaces the list instead of adding another 13
			// entries after the existing ones.
			EmailReminderCombo.Properties.Items.Clear();
			// The 13 lead times are 0, 5, 15 and 30 minutes; 1, 2, 4, 8, 12 and 18 hours; and 1, 2
			// and 7 days. Their labels are stored on the ReminderOption exactly as StringResources
			// returns them, without going through LanguageService.GetString.
			EmailReminderCombo.Properties.Items.AddRange(new object[13]
			{
				new ReminderOption(CustomFieldNames.StringResources.Get(13442), TimeSpan.FromMinutes(0.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13524), TimeSpan.FromMinutes(5.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13618), TimeSpan.FromMinutes(15.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13718), TimeSpan.FromMinutes(30.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13816), TimeSpan.FromHours(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13902), TimeSpan.FromHours(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13990), TimeSpan.FromHours(4.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14080), TimeSpan.FromHours(8.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14172), TimeSpan.FromHours(12.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14266), TimeSpan.FromHours(18.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14364), TimeSpan.FromDays(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14448), TimeSpan.FromDays(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14534), TimeSpan.FromDays(7.0)),
			});
			// The popup combo gets the same 13 options in the same order as the email combo. They
			// are new ReminderOption instances, not shared with the other combo. Any
			// position-based selection stays consistent across the three combos only while the
			// lists match.
			popupReminderCombo.Properties.Items.Clear();
			popupReminderCombo.Properties.Items.AddRange(new object[13]
			{
				new ReminderOption(CustomFieldNames.StringResources.Get(13442), TimeSpan.FromMinutes(0.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13524), TimeSpan.FromMinutes(5.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13618), TimeSpan.FromMinutes(15.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13718), TimeSpan.FromMinutes(30.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13816), TimeSpan.FromHours(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13902), TimeSpan.FromHours(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13990), TimeSpan.FromHours(4.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14080), TimeSpan.FromHours(8.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14172), TimeSpan.FromHours(12.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14266), TimeSpan.FromHours(18.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14364), TimeSpan.FromDays(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14448), TimeSpan.FromDays(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14534), TimeSpan.FromDays(7.0)),
			});
			// The SMS combo is built the same way, with its own 13 ReminderOption objects. A
			// change to the set of reminder choices has to be repeated in all three lists.
			smsReminderCombo.Properties.Items.Clear();
			smsReminderCombo.Properties.Items.AddRange(new object[13]
			{
				new ReminderOption(CustomFieldNames.StringResources.Get(13442), TimeSpan.FromMinutes(0.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13524), TimeSpan.FromMinutes(5.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13618), TimeSpan.FromMinutes(15.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13718), TimeSpan.FromMinutes(30.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13816), TimeSpan.FromHours(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13902), TimeSpan.FromHours(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(13990), TimeSpan.FromHours(4.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14080), TimeSpan.FromHours(8.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14172), TimeSpan.FromHours(12.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14266), TimeSpan.FromHours(18.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14364), TimeSpan.FromDays(1.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14448), TimeSpan.FromDays(2.0)),
				new ReminderOption(CustomFieldNames.StringResources.Get(14534), TimeSpan.FromDays(7.0)),
			});
		}

		protected override void Dispose(bool disposing)
		{
			// The event handler and managed components are released only on an explicit Dispose
			// (disposing is true). When disposing is false, only the base class runs.
			if (disposing)
			{
				// Detaching the handler stops LanguageChanged from calling into a disposed form.
				// It also drops the reference that the event's delegate holds to this form.
				LanguageService.LanguageChanged -= OnLanguageChanged;
				// components can be null when the designer created no container, so it is checked
				// before disposing.
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base call runs in both branches, so the XtraForm gets its own cleanup whichever
			// way Dispose was reached.
			base.Dispose(disposing);
		}
	}
}
