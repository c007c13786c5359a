/*
 * Saves the appointment editor dialog. SaveAppointment copies the dialog's fields into
 * CurrentCalendar: organizer, linked item ids, owner, body file, item relations and reminders.
 * Once the controller's conflict check passes, it also writes them into the scheduler appointment,
 * calls ApplyChanges and closes with OK. UpdateBodyFile, SyncItemRelations and UpdateReminders run
 * in that order before the conflict check, so CurrentCalendar already holds the edits when the
 * check fails and the dialog stays open. Save and Send both end in SaveAppointment, but Send first
 * looks at the linked e-mail entities. The other handlers manage focus, recurrence, deletion and
 * saving the layout on close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Microsoft.Extensions.Logging;

using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Mail;

using StringResources = CustomFieldNames.StringResources;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// Appointment Editor
    /// </summary>
    public partial class FrmEditAppointment : XtraForm
    {
        /// <summary>
        /// Saves the dialog into CurrentCalendar and the appointment, then closes with OK.
        /// sendInvitation sets baseScheduler.SendInvitation; OnSendClick passes true with at least
        /// one linked e-mail address. Any failure is logged and reported rather than thrown, and
        /// the dialog stays open.
        /// </summary>
        private void SaveAppointment(bool sendInvitation)
        {
            try
            {
                // When the details section is shown and the body contains the marker
                // HasInvitationMarker looks for, the user must answer Yes. Any other answer
                // returns before anything is changed.
                if (detailsVisible && HasInvitationMarker())
                {
                    string text = LanguageService.GetString(StringResources.Get(10206));
                    string text2 = LanguageService.GetString(StringResources.Get(10332));
                    if (PELDEBEXMessageBox.Show(text, text2, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // CurrentCalendar and its inner Calendar are created on demand. UpdateBodyFile
                // repeats this guard so it also works when called on its own.
                if (CurrentCalendar == null)
                {
                    CurrentCalendar = new CalendarLong();
                }

                if (CurrentCalendar.Calendar == null)
                {
                    CurrentCalendar.Calendar = new PELDEBEX.ServerCluster.Calendar.Calendar();
                }

                // The selected combo value is cast to EmailAddressItem. With no selection, the
                // organizer falls back to the login contact's address and the OrganizerEdit text.
                if (organizerCombo.EditValue != null)
                {
                    CurrentCalendar.Calendar.Organizer = ((EmailAddressItem)organizerCombo.EditValue).Address;
                    CurrentCalendar.Calendar.OrganizerName = ((EmailAddressItem)organizerCombo.EditValue).Name;
                }
                else
                {
                    CurrentCalendar.Calendar.Organizer = Global.LoginContact.EmailAddress;
                    CurrentCalendar.Calendar.OrganizerName = OrganizerEdit.Text;
                }

                // An empty Id marks a calendar that has not been stored yet. It is read here,
                // before the occurrence branch below may clear Id, so owner and creator are set
                // only for items that were new on entry.
                bool isNew = CurrentCalendar.Calendar.Id == Guid.Empty;
                CurrentCalendar.OpportunityId = opportunityId;
                CurrentCalendar.NoteId = noteId;
                CurrentCalendar.TaskId = taskId;
                CurrentCalendar.PhoneId = phoneId;
                CurrentCalendar.Calendar.IsPrivate = privateCheck.Checked;
                if (isNew)
                {
                    // In a shared calendar the owner comes from the module action and may
                    // differ from the logged-in user.
                    if (isShared)
                    {
                        // The cast assumes the module action returns ParameterEventArgs<Guid>. Any
                        // other type throws InvalidCastException, which the general catch below
                        // reports as a failed save.
                        ParameterEventArgs<Guid> parameterEventArgs = (ParameterEventArgs<Guid>)module.PerformAction(StringResources.Get(6406), this, null);
                        CurrentCalendar.Calendar.OwnerId = parameterEventArgs.Value;
                    }
                    else
                    {
                        CurrentCalendar.Calendar.OwnerId = Global.LoginUserId;
                    }

                    CurrentCalendar.Calendar.CreatedBy = Global.LoginUserId;
                }

                // ModifiedBy is set on every save, whether the item is new or existing.
                CurrentCalendar.Calendar.ModifiedBy = Global.LoginUserId;
                // UpdateBodyFile overwrites savedBody with the editor's current Html before the
                // comparison below. The three calls change CurrentCalendar even when the conflict
                // check later fails.
                UpdateBodyFile();
                SyncItemRelations();
                UpdateReminders();
                if (descriptionHtml != savedBody)
                {
                    // The description is resource 10464 formatted with the current UTC short time
                    // and a plain-text preview of the body. For example, a 250-character body
                    // contributes only its first 100 characters.
                    controller.Description = string.Format(StringResources.Get(10464), DateTime.UtcNow.ToShortTimeString(), GetPreviewText(descriptionEditor.Html, 100));
                }

                // Field values are written to the appointment only when its conflict check passes;
                // otherwise the dialog stays open with the edits.
                if (controller.IsConflictResolved())
                {
                    controller.Subject = SubjectEdit.Text;
                    controller.Location = LocationEdit.Text;
                    controller.SetStatus(statusEdit.AppointmentStatus);
                    controller.SetLabel(labelEdit.AppointmentLabel);
                    controller.AllDay = allDayEventCheck.Checked;
                    // Called after SetStatus and SetLabel so that it reads the status and label
                    // just chosen.
                    UpdateVisualStatus();
                    if (controller.AllDay)
                    {
                        // All-day items end at midnight after the end date. Start and end both on
                        // day D give Start D 00:00 and End D+1 00:00.
                        controller.Start = startDateEdit.DateTime.Date;
                        controller.End = endDateEdit.DateTime.Date.AddDays(1.0);
                    }
                    else
                    {
                        // Each value is the picked date with its time dropped, plus the time span
                        // from the combo. For example, date D and a 09:30 entry give D 09:30.
                        controller.Start = startDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(startTimeCombo);
                        controller.End = endDateEdit.DateTime.Date + SchedulerUtils.ToTimeSpan(endTimeCombo);
                    }

                    // UpdateReminders already set HasReminder to true when the box is checked.
                    // This line also clears it when the box is unchecked.
                    controller.HasReminder = popupReminderCheck.Checked;
                    if (popupReminderCheck.Checked)
                    {
                        // The popup lead time is read from popupReminderCombo, the same control
                        // UpdateReminders uses for the Popup reminder, so the two stay in step.
                        controller.ReminderTimeBeforeStart = ((ReminderOption)popupReminderCombo.SelectedItem).GetDuration();
                    }

                    controller.ResourceId = resourceEdit.ResourceId;
                    // The stored body file id is cleared on every applied save. The current body
                    // is then held by BodyText and TempLoc, which UpdateBodyFile set.
                    CurrentCalendar.Calendar.BodyBinaryFileId = Guid.Empty;
                    // An edited single occurrence is stored as an item of its own, so its id is
                    // cleared.
                    if (appointment.Type == AppointmentType.Occurrence)
                    {
                        CurrentCalendar.Calendar.Id = Guid.Empty;
                    }

                    // With a UID, the flag also requires the UID to end with the suffix from
                    // resource 10502. Without a UID, only the details-or-Meeting condition counts.
                    if (!string.IsNullOrEmpty(CurrentCalendar.Calendar.UID))
                    {
                        CurrentCalendar.Calendar.IsPELDEBEXMeeting = CurrentCalendar.Calendar.UID.EndsWith(StringResources.Get(10502)) && (detailsVisible || CurrentCalendar.Calendar.CalendarType == CalendarType.Meeting);
                    }
                    else
                    {
                        CurrentCalendar.Calendar.IsPELDEBEXMeeting = detailsVisible || CurrentCalendar.Calendar.CalendarType == CalendarType.Meeting;
                    }

                    // The edited calendar and both scheduler flags are set just before
                    // ApplyChanges, the last step before the dialog closes.
                    controller.EditedCalendar = CurrentCalendar;
                    baseScheduler.IfMeetingRequest = detailsVisible;
                    baseScheduler.SendInvitation = sendInvitation;
                    controller.ApplyChanges();
                }
                else
                {
                    return;
                }

                // Reached only after ApplyChanges has returned without an exception.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (DatabaseException ex)
            {
                // For AppointmentIdInCalendar the user may convert the item. On Yes, the stored
                // calendar is read by Id, passed through module action 10744, and the returned
                // appointment is loaded back into this dialog. On No, nothing more happens and
                // DialogResult is left unchanged.
                logger.LogError(ex, StringResources.Get(10514));
                if (ex.ErrorCode == ErrorCode.AppointmentIdInCalendar)
                {
                    if (PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.Get(10576)), LanguageService.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ConvertCalendarToAppointmentEventArgs convertCalendarToAppointmentEventArgs = new ConvertCalendarToAppointmentEventArgs(ServerProvider.Server.CalendarDB.Read(CurrentCalendar.Calendar.Id, true));
                        ParameterEventArgs<Appointment> parameterEventArgs2 = (ParameterEventArgs<Appointment>)module.PerformAction(StringResources.Get(10744), appointment, convertCalendarToAppointmentEventArgs);
                        LoadAppointment(parameterEventArgs2.Value);
                    }
                }
                else
                {
                    // All other database errors get the same generic message and Cancel result as
                    // the general catch below.
                    ShowSaveFailedMessage();
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, StringResources.Get(10860));
                ShowSaveFailedMessage();
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Stores the editor's Html in BodyText and savedBody, deletes the previous temp file if it
        /// still exists, and writes the body as MHT to a fresh temp file under Global.TempPath.
        /// Only the newest path is kept in TempLoc, so repeated saves leave at most one file from
        /// this method per calendar.
        /// </summary>
        private void UpdateBodyFile()
        {
            if (CurrentCalendar == null)
            {
                CurrentCalendar = new CalendarLong();
            }

            if (CurrentCalendar.Calendar == null)
            {
                CurrentCalendar.Calendar = new PELDEBEX.ServerCluster.Calendar.Calendar();
            }

            CurrentCalendar.BodyText = descriptionEditor.Html;
            savedBody = descriptionEditor.Html;
            if (CurrentCalendar.TempLoc != null && File.Exists(CurrentCalendar.TempLoc))
            {
                File.Delete(CurrentCalendar.TempLoc);
            }

            string tempFileNameWithFullPath = Disk.GetTempFileNameWithFullPath(Global.TempPath, StringResources.Get(10922));
            descriptionEditor.SaveDocumentAsMht(tempFileNameWithFullPath);
            CurrentCalendar.TempLoc = tempFileNameWithFullPath;
        }

        /// <summary>
        /// Copies the controller's status key as an int and the label's category id into the
        /// calendar. Does nothing when there is no calendar.
        /// </summary>
        private void UpdateVisualStatus()
        {
            if (CurrentCalendar != null && CurrentCalendar.Calendar != null)
            {
                CurrentCalendar.Calendar.VisualStatusId = (int)controller.StatusKey;
                CurrentCalendar.Calendar.VisualLabelId = FindLabelCategoryId();
            }
        }

        private static void ShowSaveFailedMessage()
        {
            // The text is resource 10934 formatted with the lower-cased text of resource 9886.
            PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.Get(10934), LanguageService.GetString(StringResources.Get(9886)).ToLower()), LanguageService.GetString(StringResources.Get(10998)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Reads every calendar category on each call and returns the id of the first one whose
        /// Name equals the label's DisplayName, compared case-sensitively. No match, or any
        /// exception (which is logged), returns Guid.Empty.
        /// </summary>
        private Guid FindLabelCategoryId()
        {
            Guid result = Guid.Empty;
            try
            {
                IAppointmentLabel appointmentLabel = controller.AppointmentLabel;
                CalendarCategory[] array = ServerProvider.Server.CalendarCategoryDB.ReadAll();
                foreach (CalendarCategory calendarCategory in array)
                {
                    if (calendarCategory.Name == appointmentLabel.DisplayName)
                    {
                        result = calendarCategory.Id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, StringResources.Get(11068));
            }

            return result;
        }

        private static string GetPreviewText(string sourceString, int length)
        {
            // Cuts the plain inner text of the HTML to at most length characters. A null result is
            // returned unchanged, and a 40-character text with length 100 comes back whole.
            string text = HtmlUtils.GetInnerText(sourceString);
            if (text == null || text.Length <= length)
            {
                return text;
            }

            return text.Substring(0, length);
        }

        /// <summary>
        /// Rebuilds the reminder list from scratch on each call. For each checked type, an existing
        /// reminder of that type is reused (keeping its other fields) or a new one is made.
        /// Unchecked types are left out and so are dropped when Reminders is replaced.
        /// CurrentCalendar is only created here when e-mail or SMS is checked. If it is still null,
        /// nothing is changed.
        /// </summary>
        private void UpdateReminders()
        {
            if (CurrentCalendar == null && (EmailReminderEnabled.Checked || smsReminderCheck.Checked))
            {
                CurrentCalendar = new CalendarLong();
            }

            List<PELDEBEX.ServerCluster.Calendar.Reminder> list = new List<PELDEBEX.ServerCluster.Calendar.Reminder>();
            if (CurrentCalendar != null)
            {
                PELDEBEX.ServerCluster.Calendar.Reminder reminder = FindReminder(CurrentCalendar, ReminderType.Email);
                if (EmailReminderEnabled.Checked)
                {
                    if (reminder == null)
                    {
                        reminder = new PELDEBEX.ServerCluster.Calendar.Reminder();
                    }

                    if (CurrentCalendar.Calendar != null)
                    {
                        reminder.CalendarId = CurrentCalendar.Calendar.Id;
                    }

                    // The lead time is truncated to whole minutes: a 15-minute option gives 15,
                    // and 90 seconds gives 1.
                    TimeSpan timeSpan = ((ReminderOption)EmailReminderCombo.SelectedItem).GetDuration();
                    // The e-mail lead time is also kept in emailTimeBeforeStart, and the SMS lead
                    // time below in smsTimeBeforeStart.
                    emailTimeBeforeStart = (int)timeSpan.TotalMinutes;
                    reminder.ReminderType = ReminderType.Email;
                    reminder.TimeBeforeStart = emailTimeBeforeStart;
                    list.Add(reminder);
                }

                reminder = FindReminder(CurrentCalendar, ReminderType.Sms);
                if (smsReminderCheck.Checked)
                {
                    if (reminder == null)
                    {
                        reminder = new PELDEBEX.ServerCluster.Calendar.Reminder();
                    }

                    if (CurrentCalendar.Calendar != null)
                    {
                        reminder.CalendarId = CurrentCalendar.Calendar.Id;
                    }

                    TimeSpan timeSpan2 = ((ReminderOption)smsReminderCombo.SelectedItem).GetDuration();
                    smsTimeBeforeStart = (int)timeSpan2.TotalMinutes;
                    reminder.ReminderType = ReminderType.Sms;
                    reminder.TimeBeforeStart = smsTimeBeforeStart;
                    list.Add(reminder);
                }

                // Both branches treat the popup reminder the same way and replace Reminders with
                // the new list.
                if (appointment.Type == AppointmentType.Normal)
                {
                    reminder = FindReminder(CurrentCalendar, ReminderType.Popup);
                    if (popupReminderCheck.Checked)
                    {
                        if (reminder == null)
                        {
                            reminder = new PELDEBEX.ServerCluster.Calendar.Reminder();
                        }

                        if (CurrentCalendar.Calendar != null)
                        {
                            reminder.CalendarId = CurrentCalendar.Calendar.Id;
                        }

                        TimeSpan timeSpan3 = ((ReminderOption)popupReminderCombo.SelectedItem).GetDuration();
                        reminder.ReminderType = ReminderType.Popup;
                        reminder.TimeBeforeStart = (int)timeSpan3.TotalMinutes;
                        list.Add(reminder);
                        // Besides adding the reminder, this mirrors the popup state into the
                        // controller. SaveAppointment sets these values again once the conflict
                        // check passes.
                        controller.HasReminder = true;
                        controller.ReminderTimeBeforeStart = ((ReminderOption)popupReminderCombo.SelectedItem).GetDuration();
                    }

                    CurrentCalendar.Reminders = list;
                }
                else
                {
                    reminder = FindReminder(CurrentCalendar, ReminderType.Popup);
                    if (popupReminderCheck.Checked)
                    {
                        if (reminder == null)
                        {
                            reminder = new PELDEBEX.ServerCluster.Calendar.Reminder();
                        }

                        if (CurrentCalendar.Calendar != null)
                        {
                            reminder.CalendarId = CurrentCalendar.Calendar.Id;
                        }

                        reminder.ReminderType = ReminderType.Popup;
                        reminder.TimeBeforeStart = (int)((ReminderOption)popupReminderCombo.SelectedItem).GetDuration().TotalMinutes;
                        list.Add(reminder);
                        controller.HasReminder = true;
                        controller.ReminderTimeBeforeStart = ((ReminderOption)popupReminderCombo.SelectedItem).GetDuration();
                    }

                    CurrentCalendar.Reminders = list;
                }
            }
        }

        private bool HasInvitationMarker()
        {
            // Searches the body Html for the marker text, ignoring case.
            return descriptionEditor.Html.IndexOf(StringResources.Get(11120), StringComparison.OrdinalIgnoreCase) > -1;
        }

        /// <summary>
        /// Reconciles CurrentCalendar.ItemRelations with LinkedEmails, using a key formatted from
        /// type and id by resource 11132. Matching existing relations are kept as they are, and new
        /// linked entities get new relations to this calendar. Existing relations with no linked
        /// entity are kept but flagged IsRemoved. The result lists kept and new relations first,
        /// then removed ones.
        /// </summary>
        private void SyncItemRelations()
        {
            Dictionary<string, PELDEBEX.ServerCluster.Relation.ItemRelation> dictionary = new Dictionary<string, PELDEBEX.ServerCluster.Relation.ItemRelation>();
            Dictionary<string, EntityEmail> dictionary2 = new Dictionary<string, EntityEmail>();
            List<PELDEBEX.ServerCluster.Relation.ItemRelation> list = new List<PELDEBEX.ServerCluster.Relation.ItemRelation>();
            foreach (PELDEBEX.ServerCluster.Relation.ItemRelation itemRelation in CurrentCalendar.ItemRelations)
            {
                string key = string.Format(StringResources.Get(11132), itemRelation.LeftType, itemRelation.LeftId);
                // Assigning through the indexer means that when two existing relations share a
                // key, the later one wins.
                dictionary[key] = itemRelation;
            }

            foreach (EntityEmail item in LinkedEmails)
            {
                string key2 = string.Format(StringResources.Get(11132), item.EntityType, item.Id);
                // Add throws ArgumentException when two linked entities share a key.
                // SaveAppointment's general catch reports that as a failed save.
                dictionary2.Add(key2, item);
                if (dictionary.TryGetValue(key2, out var value))
                {
                    list.Add(value);
                    continue;
                }

                // RightId takes Calendar.Id as it is now. For a calendar not yet stored, that is
                // Guid.Empty.
                PELDEBEX.ServerCluster.Relation.ItemRelation itemRelation2 = new PELDEBEX.ServerCluster.Relation.ItemRelation
                {
                    LeftType = item.EntityType,
                    LeftId = item.Id,
                    RightType = ItemType.Calendar,
                    RightId = CurrentCalendar.Calendar.Id
                };
                itemRelation2.IsRemoved = false;
                // A system contact is mapped to its user: first directly by contact id, then
                // through the first Colleague relation whose RightId is this contact, using that
                // relation's left contact. When a user is found, the relation points to the
                // SystemUser instead of the contact.
                if (item.IfSystem && item.EntityType == EntityType.Contact)
                {
                    UserShort userShort = ServerProvider.Server.UserDB.UserFromContactId(itemRelation2.LeftId);
                    if (userShort == null)
                    {
                        PELDEBEX.ServerCluster.Relation.EntityRelation[] array = ServerProvider.Server.EntityRelationDB.ListAllRelations(EntityType.Contact, EntityType.Contact, EntityRelationType.Colleague);
                        foreach (PELDEBEX.ServerCluster.Relation.EntityRelation entityRelation in array)
                        {
                            if (entityRelation.RightId == itemRelation2.LeftId)
                            {
                                userShort = ServerProvider.Server.UserDB.UserFromContactId(entityRelation.LeftId);
                                break;
                            }
                        }
                    }

                    if (userShort != null)
                    {
                        itemRelation2.LeftType = EntityType.SystemUser;
                        itemRelation2.LeftId = userShort.Id;
                    }
                }

                list.Add(itemRelation2);
            }

            // Existing relations whose key matched no linked entity are sent back flagged as
            // removed instead of being dropped.
            foreach (KeyValuePair<string, PELDEBEX.ServerCluster.Relation.ItemRelation> item2 in dictionary)
            {
                if (!dictionary2.ContainsKey(item2.Key))
                {
                    PELDEBEX.ServerCluster.Relation.ItemRelation removed = item2.Value;
                    removed.IsRemoved = true;
                    list.Add(removed);
                }
            }

            CurrentCalendar.ItemRelations = list.ToArray();
        }

        private IList<EmailAddressItem> GetEmailAddresses()
        {
            // The address list is fetched once and cached in emailAddresses. A shared calendar
            // uses the owner's list; otherwise the current user's list is used.
            return emailAddresses ?? (emailAddresses = (isShared ? UserDB.GetEmailAddressListFromUserId(GetOwnerId()) : UserDB.CurrentUserAddressList()));
        }

        private Guid GetOwnerId()
        {
            // Uses the same action resource 6406 as the shared-owner branch in SaveAppointment,
            // but reaches it through the primary module registered under resource 6344.
            return ((ParameterEventArgs<Guid>)ModuleInfoCollection.InstanceOf()[StringResources.Get(6344)].PrimaryModule.PerformAction(StringResources.Get(6406), this, null)).Value;
        }

        private AppointmentStorage GetAppointmentStorage()
        {
            return baseScheduler.Storage.Appointments;
        }

        private bool IsUpdating()
        {
            return updateCount > 0;
        }

        private void OnCancelClick(object o, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnSaveClick(object o, EventArgs e)
        {
            SaveAppointment(sendInvitation: false);
        }

        /// <summary>
        /// Any linked entity with a non-empty address sends with invitation. With no address at
        /// all, a linked User only gets a warning and nothing is saved. Otherwise the user is asked
        /// whether to save without sending, and Yes takes the plain save path.
        /// </summary>
        private void OnSendClick(object o, EventArgs e)
        {
            bool hasEmailAddress = false;
            bool hasUser = false;
            foreach (EntityEmail item in LinkedEmails)
            {
                if (!string.IsNullOrEmpty(item.EmailAddress))
                {
                    hasEmailAddress = true;
                }

                if (item.EntityType == EntityType.User)
                {
                    hasUser = true;
                }
            }

            if (!hasEmailAddress)
            {
                if (hasUser)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.Get(11150)), LanguageService.GetString(StringResources.Get(11262)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.Get(11380)), LanguageService.GetString(StringResources.Get(11514)), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    OnSaveClick(o, e);
                }
            }
            else
            {
                SaveAppointment(sendInvitation: true);
            }
        }

        private void OnShownFocus(object o, EventArgs e)
        {
            // An empty subject gets focus first; otherwise the body editor does.
            if (string.IsNullOrEmpty(SubjectEdit.Text))
            {
                base.ActiveControl = SubjectEdit;
                SubjectEdit.Focus();
            }
            else
            {
                descriptionEditor.Focus();
            }
        }

        private void OnActivated(object o, EventArgs e)
        {
            // The refresh timer is enabled on every activation. The recurrence flag is cleared
            // before EditRecurrence runs, so a later activation does not open the recurrence
            // editor a second time.
            refreshTimer.Enabled = true;
            if (openRecurrenceForm)
            {
                openRecurrenceForm = false;
                EditRecurrence();
            }
        }

        private void OnFormClosed(object o, FormClosedEventArgs e)
        {
            // The layout is saved under the resource keys on every close. Only after that is a
            // pending entity opened.
            Client.Config.Layout.InstanceOf().SaveLayout(StringResources.Get(11654), StringResources.Get(11680), this);
            if (pendingEntity != null)
            {
                OpenEntity(pendingEntity);
            }
        }

        private void OnDeleteClick(object o, EventArgs e)
        {
            ((IPersistentObject)appointment).Delete();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnRecurrenceClick(object o, EventArgs e)
        {
            EditRecurrence();
        }

        private void OnRecurrenceCheckedChanged(object o, EventArgs e)
        {
            // The button's checked state and text follow isRecurring rather than the sender. The
            // scheduler control is then told the resulting state.
            recurrenceButton.Checked = isRecurring;
            recurrenceButton.Text = (isRecurring ? LanguageService.GetString(StringResources.Get(9166)) : LanguageService.GetString(StringResources.Get(9114)));
            schedulerControl.ChangeRecurrence(recurrenceButton.Checked);
        }

        private void OnSubjectChanged(object o, EventArgs e)
        {
            UpdateTitle();
        }
    }
}
