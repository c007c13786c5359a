// Stand-in for DevExpress XtraScheduler.Forms (the suite is not obtainable here): RemindersForm, the list of due reminders.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler.Forms
{
    /// <summary>
    /// Lists the alerted reminders (subject, due in) with Dismiss All, Open Item, Dismiss and Snooze. Each action works
    /// on the selected reminder through a protected virtual; a reminder leaves the list when snoozed or dismissed and
    /// the form hides itself when the list is empty.
    /// </summary>
    public class RemindersForm : XtraForm
    {
        private readonly List<Reminder> _reminders = new List<Reminder>();
        private readonly ListView _list;
        private readonly LabelControl _lblSubject;
        private readonly SimpleButton _btnDismissAll, _btnOpenItem, _btnDismiss, _btnSnooze;
        private readonly Timer _timer;
        private bool _filling;

        protected LabelControl lblStart;
        protected ComboBoxEdit cbSnooze;

        public RemindersForm(SchedulerControl control)
        {
            SchedulerControl = control;
            Text = "Reminders";
            ClientSize = new Size(420, 290);
            MinimumSize = new Size(360, 260);
            StartPosition = FormStartPosition.CenterScreen;
            const AnchorStyles bottomLeft = AnchorStyles.Bottom | AnchorStyles.Left, bottomRight = AnchorStyles.Bottom | AnchorStyles.Right;

            _lblSubject = new LabelControl { Location = new Point(12, 10), Size = new Size(396, 16), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            _lblSubject.Font = new Font(Font, FontStyle.Bold);
            lblStart = new LabelControl { Location = new Point(12, 30), Size = new Size(396, 16), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Text = "Start: " };
            _list = new ListView
            {
                Location = new Point(12, 52), Size = new Size(396, 128), View = View.Details, FullRowSelect = true, HideSelection = false,
                MultiSelect = false, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            _list.Columns.Add("Subject", 260);
            _list.Columns.Add("Due in", 120);
            _list.SelectedIndexChanged += (s, e) =>
            {
                if (!_filling)
                    ShowSelection();
            };
            _list.DoubleClick += (s, e) => OpenItem();
            _btnDismissAll = new SimpleButton { Text = "Dismiss All", Location = new Point(12, 188), Size = new Size(90, 24), Anchor = bottomLeft };
            _btnOpenItem = new SimpleButton { Text = "Open Item", Location = new Point(222, 188), Size = new Size(90, 24), Anchor = bottomRight };
            _btnDismiss = new SimpleButton { Text = "Dismiss", Location = new Point(318, 188), Size = new Size(90, 24), Anchor = bottomRight };
            LabelControl lblSnooze = new LabelControl { Text = "Click Snooze to be reminded again in:", Location = new Point(12, 226), Size = new Size(300, 16), Anchor = bottomLeft };
            cbSnooze = new ComboBoxEdit { Location = new Point(12, 246), Size = new Size(300, 22), Anchor = bottomLeft | AnchorStyles.Right };
            cbSnooze.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            foreach (int minutes in new[] { 0, -5, -10, -15 })
                cbSnooze.Properties.Items.Add(new SnoozeItem(TimeSpan.FromMinutes(minutes)));
            foreach (double minutes in new[] { 5, 10, 15, 30, 60, 120, 240, 480, 720, 1440, 2880, 4320, 5760, 10080, 20160 })
                cbSnooze.Properties.Items.Add(new SnoozeItem(TimeSpan.FromMinutes(minutes)));
            cbSnooze.EditValue = TimeSpan.FromMinutes(5);
            _btnSnooze = new SimpleButton { Text = "Snooze", Location = new Point(318, 245), Size = new Size(90, 24), Anchor = bottomRight };
            _btnDismissAll.Click += (s, e) => DismissAllReminders();
            _btnOpenItem.Click += (s, e) => OpenItem();
            _btnDismiss.Click += (s, e) => Dismiss();
            _btnSnooze.Click += (s, e) => Snooze();
            Controls.AddRange(new Control[] { _lblSubject, lblStart, _list, _btnDismissAll, _btnOpenItem, _btnDismiss, lblSnooze, cbSnooze, _btnSnooze });

            _timer = new Timer { Interval = 30000 };
            _timer.Tick += (s, e) => RefreshDueTimes();
            _timer.Start();
            ShowSelection();
        }

        public SchedulerControl SchedulerControl { get; }

        public bool HasReminders => _reminders.Count > 0;

        public Reminder SelectedReminder => _list.SelectedItems.Count > 0 ? (Reminder)_list.SelectedItems[0].Tag : null;

        /// <summary>Adds the alerted reminders (one per appointment: a newer reminder replaces the listed one) and selects the first.</summary>
        public virtual void OnReminderAlert(ReminderEventArgs e)
        {
            foreach (Reminder reminder in e.Reminders)
            {
                int index = _reminders.FindIndex(r => r == reminder || r.Appointment == reminder.Appointment);
                if (index >= 0)
                    _reminders[index] = reminder;
                else
                    _reminders.Add(reminder);
            }
            FillList(_reminders.FirstOrDefault());
        }

        public void Snooze()
        {
            if (SelectedReminder != null)
                SnoozeReminder(SelectedReminder);
        }

        public void Dismiss()
        {
            if (SelectedReminder != null)
                DismissReminder(SelectedReminder);
        }

        public void DismissAllReminders()
        {
            if (HasReminders)
                DismissAll();
        }

        public void OpenItem()
        {
            if (SelectedReminder != null)
                OpenSelectedItem();
        }

        /// <summary>Alerts again after the chosen span; a zero or negative span means that long before the start.</summary>
        protected virtual void SnoozeReminder(Reminder reminder)
        {
            TimeSpan span = cbSnooze.EditValue is TimeSpan value ? value : TimeSpan.FromMinutes(5);
            if (span > TimeSpan.Zero)
                reminder.Snooze(span);
            else
                reminder.AlertTime = reminder.Appointment.Start + span;
            RemoveReminder(reminder);
        }

        protected virtual void DismissReminder(Reminder reminder)
        {
            reminder.Dismiss();
            RemoveReminder(reminder);
        }

        protected virtual void DismissAll()
        {
            foreach (Reminder reminder in _reminders.ToList())
                DismissReminder(reminder);
        }

        /// <summary>Opens the selected reminder's appointment in the control's edit form.</summary>
        protected virtual void OpenSelectedItem()
        {
            Reminder reminder = SelectedReminder;
            if (reminder != null)
                SchedulerControl.ShowEditAppointmentForm(reminder.Appointment);
        }

        /// <summary>Closing with reminders left raises the control's RemindersFormDefaultAction; unless handled they are snoozed.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || !HasReminders)
                return;
            RemindersFormDefaultActionEventArgs args = new RemindersFormDefaultActionEventArgs();
            SchedulerControl?.RaiseRemindersFormDefaultAction(args);
            if (!args.Handled)
            {
                foreach (Reminder reminder in _reminders.ToList())
                    SnoozeReminder(reminder);
            }
        }

        private void RemoveReminder(Reminder reminder)
        {
            int index = _reminders.IndexOf(reminder);
            if (index < 0)
                return;
            _reminders.RemoveAt(index);
            FillList(_reminders.Count > 0 ? _reminders[Math.Min(index, _reminders.Count - 1)] : null);
            if (!HasReminders)
                Hide();
        }

        private void FillList(Reminder selected)
        {
            _filling = true;
            _list.BeginUpdate();
            _list.Items.Clear();
            foreach (Reminder reminder in _reminders)
            {
                ListViewItem item = new ListViewItem(new[] { reminder.Appointment.Subject ?? "", DueText(reminder.Appointment) }) { Tag = reminder };
                _list.Items.Add(item);
                item.Selected = reminder == selected;
            }
            _list.EndUpdate();
            _filling = false;
            ShowSelection();
        }

        private void RefreshDueTimes()
        {
            foreach (ListViewItem item in _list.Items)
                item.SubItems[1].Text = DueText(((Reminder)item.Tag).Appointment);
        }

        private void ShowSelection()
        {
            Reminder reminder = SelectedReminder;
            _lblSubject.Text = reminder?.Appointment.Subject ?? "";
            lblStart.Text = "Start: " + (reminder == null ? "" : reminder.Appointment.Start.ToString());
            _btnDismiss.Enabled = _btnOpenItem.Enabled = _btnSnooze.Enabled = reminder != null;
            _btnDismissAll.Enabled = HasReminders;
        }

        private static string DueText(Appointment apt)
        {
            TimeSpan left = apt.Start - DateTime.Now;
            TimeSpan abs = left.Duration();
            if (abs.TotalMinutes < 1)
                return "Now";
            string span = abs.TotalDays >= 1 ? Plural((int)abs.TotalDays, "day") : abs.TotalHours >= 1 ? Plural((int)abs.TotalHours, "hour") : Plural((int)abs.TotalMinutes, "minute");
            return left > TimeSpan.Zero ? "in " + span : span + " overdue";
        }

        private static string Plural(int count, string unit) => count + " " + unit + (count == 1 ? "" : "s");

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>A snooze choice: its value is the TimeSpan, shown as text.</summary>
        private sealed class SnoozeItem : ComboBoxItem
        {
            public SnoozeItem(TimeSpan span) : base(span)
            {
            }

            public override string ToString()
            {
                TimeSpan span = (TimeSpan)Value;
                if (span <= TimeSpan.Zero)
                    return Plural((int)-span.TotalMinutes, "minute") + " before start";
                if (span.TotalDays >= 7 && span.TotalDays % 7 == 0)
                    return Plural((int)span.TotalDays / 7, "week");
                if (span.TotalDays >= 1 && span.TotalHours % 24 == 0)
                    return Plural((int)span.TotalDays, "day");
                if (span.TotalHours >= 1 && span.TotalMinutes % 60 == 0)
                    return Plural((int)span.TotalHours, "hour");
                return Plural((int)span.TotalMinutes, "minute");
            }
        }
    }
}
