/*
 * Edits one scheduler appointment in a dialog. The constructor stores the caller's scheduler,
 * appointment and link ids, builds a form controller for the appointment, loads it, points the
 * embedded scheduling control at the same storage and then wires the event handlers.
 * ConfigureControls fills the form from CurrentCalendar: it applies create, write and delete
 * permissions, shows the recurrence state, selects reminder lead times, and resolves the
 * calendar's item relations into LinkedEmails. It then picks defaults by calendar and meeting
 * type. RebuildRecipientLabels turns LinkedEmails into clickable labels, and LayoutControls shifts
 * the header fields by detailsVisible, which ConfigureControls sets before calling it.
 */
using AppointmentEditing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public partial class FrmEditAppointment : XtraForm
	{
		private static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

		private DevExpress.XtraScheduler.Appointment appointment;

		/// <summary>
		/// Built in the constructor from the scheduler and the same appointment object the form
		/// edits; ConfigureControls asks it whether the appointment is new.
		/// </summary>
		private CalendarAppointmentFormController controller;

		private readonly CtrlBaseScheduler baseScheduler;

		private bool HasCalendar;

		private IList<EmailAddressItem> emailAddresses;

		private bool openRecurrenceForm;

		private CalendarLong CurrentCalendar;

		private DateTime EndTime;

		private DateTime StartTime;

		private string savedBody;

		private string descriptionHtml;

		private bool isRecurring;

		private int updateCount;

		/// <summary>
		/// Set only for meetings not in the Received state; it decides both the header layout and
		/// whether the send button is shown.
		/// </summary>
		private bool detailsVisible;

		private readonly int OriginalButtonX = 242;

		/// <summary>
		/// These three hold the designer positions and width, read in the constructor before any
		/// shift, so LayoutControls can restore them.
		/// </summary>
		private readonly int labelLeft;

		private readonly int fieldLeft;

		private readonly int fieldWidth;

		private readonly bool isShared;

		private readonly Guid opportunityId;

		private readonly Guid noteId;

		private readonly Guid taskId;

		private readonly Guid phoneId;

		/// <summary>
		/// Entities passed in by the caller, kept apart from LinkedEmails, which is filled from the
		/// stored calendar's relations.
		/// </summary>
		private readonly IList<Entity> LinkedEntities;

		private Entity pendingEntity;

		private readonly IModule module;

		private int emailTimeBeforeStart = -1;

		/// <summary>
		/// Starts empty, so a calendar without relations still renders no recipient labels rather
		/// than failing on null.
		/// </summary>
		private IList<EntityEmail> LinkedEmails = new List<EntityEmail>();

		private int smsTimeBeforeStart = -1;

		private int popupTimeBeforeStart = -1;
		
		private IContainer components;

		private LabelControl organizerLabel;

		private ComboBoxEdit organizerCombo;

		private GroupControl m_grpReminder;

		private ComboBoxEdit EmailReminderCombo;

		private ComboBoxEdit popupReminderCombo;

		private CheckEdit EmailReminderEnabled;

		private CheckEdit popupReminderCheck;

		private GroupControl m_grpDetails;

		private LabelControl startLabel;

		private LabelControl statusLabel;

		private ComboBoxEdit endTimeCombo;

		private LabelControl dateLabel;

		private DateEdit endDateEdit;

		private DateEdit startDateEdit;

		private AppointmentStatusEdit statusEdit;

		private CheckButton recurrenceButton;

		private CheckEdit allDayEventCheck;

		private CheckEdit privateCheck;

		private ComboBoxEdit startTimeCombo;

		private PanelControl m_pnlMain;

		private CheckEdit allDayCheck;

		private SimpleButton toButton;

		private AppointmentLabelEdit labelEdit;

		private SimpleButton deleteButton;

		private SimpleButton cancelButton;

		private SimpleButton saveButton;

		private LabelControl categoryLabel;

		private LabelControl locationLabel;

		private LabelControl subjectLabel;

		private TextEdit LocationEdit;

		private TextEdit SubjectEdit;

		private LabelControl ownerLabel;

		private AppointmentResourceEdit resourceEdit;

		private ComboBoxEdit smsReminderCombo;

		private CheckEdit smsReminderCheck;

		private PanelControl m_pnlStatus;

		private LabelControl ConflictLabel;

		private Timer refreshTimer;
		
		private TextEdit OrganizerEdit;

		private SimpleButton sendButton;

		private SimpleEditor descriptionEditor;

		private PanelControl SeparatorPanel2;

		private SimpleButton AddEmailButton;

		private PanelControl m_pnlSep1;

		private PanelControl SeparatorPanel4;

		private PanelControl SeparatorPanel3;

		private SimpleButton trackingButton;

		private ImageList iconList;

		private PanelControl SeparatorPanel5;

		private CheckButton schedulingTabButton;

		private CheckButton mainTabButton;

		private PanelControl m_pnlTo;

		private PanelControl m_pnlScheduling;

		private CtrlScheduler schedulerControl;

		private TableLayoutPanel layoutPanel;

		/// <summary>
		/// The order matters: layout coordinates are captured before anything moves, the controller
		/// exists before the appointment is loaded, and events are wired last.
		/// </summary>
		public FrmEditAppointment(CtrlBaseScheduler ctrlBaseScheduler, DevExpress.XtraScheduler.Appointment appointment, bool openRecurrenceForm, IList<Entity> entities, bool isShared, Guid opportunityId, Guid noteId, Guid taskId, Guid phoneId)
		{
			InitializeComponent();
			// The module is looked up by a string resource key and taken as the primary module of
			// that entry.
			module = ModuleInfoCollection.InstanceOf()[CustomFieldNames.StringResources.Get(6344)].PrimaryModule;
			labelLeft = organizerLabel.Location.X;
			fieldLeft = OrganizerEdit.Location.X;
			fieldWidth = organizerCombo.Width;
			this.isShared = isShared;
			this.opportunityId = opportunityId;
			this.noteId = noteId;
			this.taskId = taskId;
			this.phoneId = phoneId;
			baseScheduler = ctrlBaseScheduler;
			this.openRecurrenceForm = openRecurrenceForm;
			this.appointment = appointment;
			controller = new CalendarAppointmentFormController(baseScheduler, this.appointment);
			LinkedEntities = entities;
			LoadAppointment(this.appointment);
			// The scheduling tab gets its own manager over the base scheduler's storage, so it
			// sees the same appointments.
			schedulerControl.SchedulerManager = new SchedulerManager(baseScheduler.Storage);
			// Subscribing after LoadAppointment means values set while loading do not reach the
			// change handlers wired here.
			SubscribeEvents();
		}

		/// <summary>
		/// Fills every control from CurrentCalendar and the controller, so both must already be
		/// set. The last steps lay out the header, show the conflict text, fill the organizers and
		/// body, and open on the main tab.
		/// </summary>
		private void ConfigureControls()
		{
			RefreshView();
			startTimeCombo.Properties.Mask.MaskType = MaskType.DateTime;
			startTimeCombo.Properties.Mask.EditMask = Format.GetShortTimeFormat();
			endTimeCombo.Properties.Mask.MaskType = MaskType.DateTime;
			endTimeCombo.Properties.Mask.EditMask = Format.GetShortTimeFormat();
			descriptionEditor.EditorFont = EditorConfig.DefaultFont;
			descriptionEditor.EditorFontSize = EditorConfig.DefaultFontSize;
			DialogResult = DialogResult.Cancel;

			// A new appointment needs Create on the login user's own calendar; an existing one
			// needs Write on its stored calendar. Failing either makes the form read-only except
			// for the three buttons listed.
			if ((controller.IsNewAppointment && !PermissionDB.IsAuthorized(new OwnerItem(ItemType.Calendar, Global.LoginUserId), AccessRight.Create))
				|| (!controller.IsNewAppointment && !PermissionDB.IsAuthorized(CurrentCalendar.Calendar, AccessRight.Write)))
			{
				Common.SetReadOnly(this, new List<Component> { deleteButton, schedulingTabButton, mainTabButton });
			}

			// The && stops before CurrentCalendar is read when the appointment is new, so delete
			// stays disabled there without touching that field.
			deleteButton.Enabled = !controller.IsNewAppointment && PermissionDB.IsAuthorized(CurrentCalendar.Calendar, AccessRight.Delete);

			// Recurrence counts as on only when a stored calendar exists and carries a recurrence;
			// the button text and the scheduling control follow the same flag.
			isRecurring = CurrentCalendar != null && CurrentCalendar.Recurrence != null;
			recurrenceButton.Checked = isRecurring;
			recurrenceButton.Text = isRecurring
				? LanguageService.GetString(CustomFieldNames.StringResources.Get(9166))
				: LanguageService.GetString(CustomFieldNames.StringResources.Get(9114));
			schedulerControl.ChangeRecurrence(recurrenceButton.Checked);

			// Reads the e-mail, SMS and popup lead times of the stored reminders and selects them
			// in the combos; all stay -1 until this runs.
			LoadReminderTimes(out emailTimeBeforeStart, out smsTimeBeforeStart, out popupTimeBeforeStart);

			// Each relation that is not removed becomes one recipient entry; the left side of the
			// relation is the linked entity.
			if (CurrentCalendar != null && CurrentCalendar.ItemRelations != null && CurrentCalendar.ItemRelations.Count > 0)
			{
				LinkedEmails = new List<EntityEmail>();
				foreach (ItemRelation relation in CurrentCalendar.ItemRelations)
				{
					if (relation.IsRemoved)
					{
						continue;
					}

					Entity entity = new Entity(relation.LeftType, relation.LeftId);
					IEntityItem item = CommonDB.GetEntityItem(entity);
					if (item == null)
					{
						// A group that cannot be read directly is looked up through group parent
						// relations: each relation whose right id is this group offers its left
						// group, and the first that resolves and is a system item is used.
						if (relation.LeftType == EntityType.Group)
						{
							foreach (EntityRelation entityRelation in ServerProvider.Server.EntityRelationDB.ListAllRelations(EntityType.Group, EntityType.Group, EntityRelationType.Parent))
							{
								if (entityRelation.RightId == relation.LeftId)
								{
									item = CommonDB.GetEntityItem(new Entity(relation.LeftType, entityRelation.LeftId));
									if (item != null && item.IfSystem)
									{
										break;
									}
									// A resolved parent that is not a system item is dropped, so
									// the scan goes on to the next relation.
									item = null;
								}
							}
						}

						// An unresolved entity throws, which ends ConfigureControls here, before
						// recipient labels, privacy, time lists or layout are set.
						if (item == null)
						{
							throw new InvalidOperationException(LanguageService.GetString(CustomFieldNames.StringResources.Get(9226)));
						}
					}
					else if (item.EntityType == EntityType.User && string.IsNullOrEmpty(item.EmailAddress))
					{
						// A user with no e-mail address of its own gets the address of the contact
						// linked to that user, when one exists.
						Guid contactId = ServerProvider.Server.ContactDB.ReadContactIdFromUserId(item.Id, item.Id);
						ContactOwner contact = ServerProvider.Server.ContactDB.ContactFromContactId(contactId);
						if (contact != null)
						{
							item.EmailAddress = contact.EmailAddress;
						}
					}

					// The entry is built from the relation's type and id but the item's name,
					// address and system flag.
					LinkedEmails.Add(new EntityEmail
					{
						EntityType = entity.EntityType,
						Id = entity.Id,
						Name = item.Name,
						EmailAddress = item.EmailAddress,
						IfSystem = item.IfSystem
					});
				}
			}

			// Runs after the relation loop so the labels show the entries just collected.
			RebuildRecipientLabels();

			// Defaults for a new appointment: the popup reminder is on, and its lead time
			// starts at index 2. It is then moved to the option whose duration equals
			// Global.ReminderTime, if one matches.
			if (CurrentCalendar == null)
			{
				AddEmailButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9348));
				// The recipient panel stretches to 12 pixels short of the main panel's right edge;
				// with a main width of 600 and a left of 90 it becomes 498.
				m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
				popupReminderCheck.Checked = true;
				popupReminderCombo.SelectedIndex = 2;
				foreach (ReminderOption option in popupReminderCombo.Properties.Items)
				{
					if (option.GetDuration() == TimeSpan.FromMinutes(Global.ReminderTime))
					{
						popupReminderCombo.SelectedItem = option;
						break;
					}
				}
			}
			else if (CurrentCalendar.Calendar.CalendarType == CalendarType.Appointment)
			{
				AddEmailButton.Text = LanguageService.GetString(CustomFieldNames.StringResources.Get(9348));
				m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
			}
			else if (CurrentCalendar.Calendar.CalendarType == CalendarType.Meeting)
			{
				// Meetings this user sends show the tracking button and turn on detailsVisible;
				// received meetings hide both buttons and widen subject and recipients instead.
				if (CurrentCalendar.Calendar.MeetingStatus != MeetingStatus.Received)
				{
					detailsVisible = true;
					AddEmailButton.Visible = false;
					trackingButton.Visible = true;
					AddEmailButton.SendToBack();
				}
				else
				{
					AddEmailButton.Visible = false;
					AddEmailButton.SendToBack();
					trackingButton.Visible = false;
					AlignControlsAfterSeparatorHide();
					SubjectEdit.Width = m_pnlMain.Width - SubjectEdit.Left - 12;
					m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
				}
			}

			// A stored calendar keeps its own private flag; a new one on the user's own calendar
			// takes the sharing default, and on a shared calendar it is forced off and the check
			// box is hidden.
			if (CurrentCalendar != null && CurrentCalendar.Calendar != null)
			{
				privateCheck.Checked = CurrentCalendar.Calendar.IsPrivate;
			}
			else if (!Global.IsViewingSharedCalendar)
			{
				privateCheck.Checked = CalendarSharing.InstanceOf().AppointmentsPrivateByDefault;
			}
			else
			{
				privateCheck.Checked = false;
			}

			privateCheck.Visible = !Global.IsViewingSharedCalendar;
			// Set after the calendar-type branches, since only the meeting branch turns
			// detailsVisible on.
			sendButton.Visible = detailsVisible;

			// Both time lists get every quarter hour of one day: starting at midnight on the first
			// day, the loop stops once the day reaches 2, giving 96 entries from 00:00 to 23:45.
			TimeSpan step = TimeSpan.FromMinutes(15);
			DateTime time = DateTime.MinValue;
			do
			{
				startTimeCombo.Properties.Items.Add(time.ToShortTimeString());
				endTimeCombo.Properties.Items.Add(time.ToShortTimeString());
				time = time.Add(step);
			}
			while (time.Day < 2);

			// Needs detailsVisible final, so it comes after the calendar-type branches.
			LayoutControls();
			UpdateConflictText();
			PopulateOrganizers();
			LoadBody();
			mainTabButton.Checked = true;
			m_pnlScheduling.SendToBack();
			m_pnlMain.BringToFront();
		}

		/// <summary>
		/// Meant to run once per form: only the language handler is removed before being added, so
		/// a second call would attach every other handler twice.
		/// </summary>
		private void SubscribeEvents()
		{
			// The language event belongs to a class, not a control, so removing first keeps this
			// form subscribed at most once.
			LanguageService.LanguageChanged -= OnLanguageChanged;
			LanguageService.LanguageChanged += OnLanguageChanged;
			Load += OnShownFocus;
			Activated += OnActivated;
			FormClosed += OnFormClosed;
			cancelButton.Click += OnCancelClick;
			saveButton.Click += OnSaveClick;
			deleteButton.Click += OnDeleteClick;
			recurrenceButton.Click += OnRecurrenceClick;
			recurrenceButton.CheckedChanged += OnRecurrenceCheckedChanged;
			toButton.Click += SelectAttendees;
			AddEmailButton.Click += ToggleDetailsClicked;
			trackingButton.Click += ShowAttendeeForm;
			mainTabButton.CheckedChanged += MainTabChanged;
			schedulingTabButton.CheckedChanged += SchedulingTabChanged;
			EmailReminderEnabled.CheckedChanged += EmailReminderCheckedChanged;
			smsReminderCheck.CheckedChanged += SmsReminderCheckedChanged;
			popupReminderCheck.CheckStateChanged += PopupReminderCheckedChanged;
			SubjectEdit.TextChanged += OnSubjectChanged;
			allDayEventCheck.CheckedChanged += AllDayCheckedChanged;
			startDateEdit.EditValueChanged += StartDateChanged;
			endDateEdit.EditValueChanged += EndDateChanged;
			startTimeCombo.EditValueChanged += StartTimeChanged;
			endTimeCombo.EditValueChanged += EndTimeChanged;
			refreshTimer.Tick += CaptureDescription;
			schedulerControl.OnChange += LoadFromScheduler;
			schedulerControl.OnSend += OnSchedulingSend;
		}

		/// <summary>
		/// Replaces the recipient panel's contents with one underlined link label per entry in
		/// LinkedEmails, in list order.
		/// </summary>
		private void RebuildRecipientLabels()
		{
			// The old labels and their fonts are released before the list is rebuilt.
			while (m_pnlTo.Controls.Count > 0)
			{
				// Disposing a control also removes it from its parent's collection, which is what
				// lets this loop reach zero.
				LabelControl old = (LabelControl)m_pnlTo.Controls[0];
				old.Dispose();
				old.Appearance.Font.Dispose();
			}
			m_pnlTo.Controls.Clear();
			// Labels sit in one row at y 3, each 3 pixels after the last; widths 40 and 55 put
			// them at 3 and 46, leaving the next left at 104.
			int left = 3;
			foreach (EntityEmail email in LinkedEmails)
			{
				// The Tag carries the recipient entry so the shared click handler can tell which
				// entity to open.
				LabelControl label = new LabelControl { Tag = email, Text = email.Name };
				label.Click += OpenEmailEntity;
				label.MouseEnter += ShowHandCursor;
				label.MouseLeave += ShowDefaultCursor;
				// Horizontal auto-size makes Width follow the text, which the running left offset
				// relies on after the label is added.
				label.AutoSizeMode = LabelAutoSizeMode.Horizontal;
				label.Appearance.BackColor = Color.Transparent;
				// A new underlined font is built on organizerLabel's family and size, so the links
				// match the form's label font.
				label.Appearance.Font = new Font(organizerLabel.Font.FontFamily.Name, organizerLabel.Font.Size, FontStyle.Underline, GraphicsUnit.Point, 0);
				label.Appearance.ForeColor = Color.DarkBlue;
				label.Appearance.Options.UseBackColor = true;
				label.Appearance.Options.UseFont = true;
				label.Appearance.Options.UseForeColor = true;
				label.Appearance.Options.UseTextOptions = true;
				label.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
				label.Appearance.ForeColor = Color.Blue;
				label.BorderStyle = BorderStyles.NoBorder;
				m_pnlTo.Controls.Add(label);
				label.Location = new Point(left, 3);
				left += label.Width + 3;
			}
		}

		/// <summary>
		/// Returns false for a null or empty address without reading the list; otherwise it
		/// compares ordinally ignoring case, so addresses that differ only in letter case match.
		/// </summary>
		private bool ContainsEmailAddress(string address)
		{
			if (string.IsNullOrEmpty(address))
			{
				return false;
			}

			foreach (EmailAddressItem item in GetEmailAddresses())
			{
				if (string.Compare(item.Address, address, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Without details, labels and fields move left by the send button's width plus 21 pixels,
		/// and fields grow by the same amount. With a 75-pixel button, each field moves 96 pixels
		/// left and widens by 96. The widths are added to, not set, so this branch must run only
		/// once per form. The other branch restores the captured designer values.
		/// </summary>
		private void LayoutControls()
		{
			if (!detailsVisible)
			{
				// The offset is negative so the same value moves items left, while its negation
				// widens the fields.
				int offset = -(sendButton.Width + 21);
				int growth = -offset;
				organizerLabel.Location = new Point(labelLeft + offset, organizerLabel.Location.Y);
				organizerCombo.Location = new Point(fieldLeft + offset, organizerCombo.Location.Y);
				organizerCombo.Width += growth;
				toButton.Location = new Point(labelLeft + offset, toButton.Location.Y);
				m_pnlTo.Location = new Point(fieldLeft + offset, m_pnlTo.Location.Y);
				m_pnlTo.Width += growth;
				OrganizerEdit.Location = new Point(fieldLeft + offset, OrganizerEdit.Location.Y);
				OrganizerEdit.Width += growth;
				subjectLabel.Location = new Point(labelLeft + offset, subjectLabel.Location.Y);
				SubjectEdit.Location = new Point(fieldLeft + offset, SubjectEdit.Location.Y);
				SubjectEdit.Width += growth;
				locationLabel.Location = new Point(labelLeft + offset, locationLabel.Location.Y);
				LocationEdit.Location = new Point(fieldLeft + offset, LocationEdit.Location.Y);
				LocationEdit.Width += growth;
			}
			else
			{
				// Assigns the captured designer values instead of adding, so this branch gives the
				// same result however often it runs.
				organizerLabel.Location = new Point(labelLeft, organizerLabel.Location.Y);
				organizerCombo.Location = new Point(fieldLeft, organizerCombo.Location.Y);
				organizerCombo.Width = fieldWidth;
				toButton.Location = new Point(labelLeft, toButton.Location.Y);
				m_pnlTo.Location = new Point(fieldLeft, m_pnlTo.Location.Y);
				m_pnlTo.Width = fieldWidth;
				OrganizerEdit.Location = new Point(fieldLeft, OrganizerEdit.Location.Y);
				OrganizerEdit.Width = fieldWidth;
				subjectLabel.Location = new Point(labelLeft, subjectLabel.Location.Y);
				SubjectEdit.Location = new Point(fieldLeft, SubjectEdit.Location.Y);
				SubjectEdit.Width = fieldWidth;
				locationLabel.Location = new Point(labelLeft, locationLabel.Location.Y);
				LocationEdit.Location = new Point(fieldLeft, LocationEdit.Location.Y);
				LocationEdit.Width = fieldWidth;
			}
		}
	}
}
