/*
 * A reminder window for a scheduler. When a single reminder is dismissed, it strips Context-type
 * reminders from the server calendar object kept in the appointment's "Tag" custom field, then
 * lets the base form dismiss it. The other overrides only pass through to the base form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Forms;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public class frmRemindersForm : DevExpress.XtraScheduler.Forms.RemindersForm
    {
        private readonly SchedulerControl m_schedulerControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Without a scheduler argument, m_schedulerControl stays null.
        /// </summary>
        public frmRemindersForm()
        {
            InitializeComponent();
        }

        public frmRemindersForm(SchedulerControl scheduler)
            : base(scheduler)
        {
            InitializeComponent();
            m_schedulerControl = scheduler;
        }

        private void InitControls()
        {

        }

        public override void OnReminderAlert(ReminderEventArgs e)
        {
            base.OnReminderAlert(e);
        }

        #region remove the Module/library remider
        /// <summary>
        /// when dismiss reminder in reminder form, remove the module reminders from the calendar object in "Tag"
        /// </summary>
        /// <param name="reminder"></param>
        protected override void DismissReminder(Reminder reminder)
        {
            object tag = reminder.Appointment.CustomFields["Tag"];

            if (tag != null)
            {
                // When present, the tag must be a CalendarLong; any other type makes this cast
                // throw InvalidCastException.
                PELDEBEX.ServerCluster.Calendar.CalendarLong calObj = (PELDEBEX.ServerCluster.Calendar.CalendarLong)tag;
                if (calObj.Reminders != null)
                {
                    List<PELDEBEX.ServerCluster.Calendar.Reminder> nonModuleReminder = new List<PELDEBEX.ServerCluster.Calendar.Reminder>();
                    foreach (PELDEBEX.ServerCluster.Calendar.Reminder reminder_ in calObj.Reminders)
                    {
                        // Context reminders are dropped and all others are kept in their order.
                        // For example, three reminders with one Context become an array of two.
                        if (reminder_.ReminderType == PELDEBEX.ServerCluster.Calendar.ReminderType.Context) continue;

                        nonModuleReminder.Add(reminder_);
                    }

                    // The array is replaced even when nothing was dropped.
                    calObj.Reminders = nonModuleReminder.ToArray();
                }
                
            }
            // Runs for both a null and a non-null tag, after any filtering.
            base.DismissReminder(reminder);
        }
        #endregion
        /// <summary>
        /// DismissAll and SnoozeReminder leave the tagged calendar object untouched; only single
        /// dismissal filters it.
        /// </summary>
        protected override void DismissAll()
        {
            base.DismissAll();
        }

        protected override void SnoozeReminder(Reminder reminder)
        {
            base.SnoozeReminder(reminder);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "frmRemindersForm";
        }

    }//end of class frmRemindersForm
}//end of namespace
