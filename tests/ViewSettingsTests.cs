/*
 * Drives the calendar settings dialog through its own controls and checks what reaches the
 * settings file, with each test run inside Ui.Run on the shared UI thread. Each test first seeds
 * the file with WriteSettings, then opens the dialog modally through ShowDialog, whose callback
 * reads and clicks controls once Ui.WhileShown finds the dialog visible. After the dialog closes,
 * ReadSettings parses the file back into key/value pairs for the assertions. The last test instead
 * builds a CtrlBaseScheduler to see saved values applied, and deletes the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using PELDEBEX.Client.Config;
using Xunit;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>The calendar settings dialog over the user's settings file.</summary>
    public class ViewSettingsTests
    {
        /// <summary>
        /// The path is rebuilt on each use from the ApplicationData folder, and WriteSettings and
        /// ReadSettings both go through it, so every seed and every check in these tests touches
        /// one file.
        /// </summary>
        private static string SettingsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PELDEBEX", "settings.txt");

        [Fact]
        public void OkSavesTheChangedSettingsAndANewDialogShowsThem()
        {
            Ui.Run(() =>
            {
                // Each seeded key differs from the values set below, so the snapshot proves the
                // dialog loaded the file; for example, MonthStatusDisplayType=Time is expected to
                // show as combo index 1.
                WriteSettings("DayStartTime=07:30", "DayEndTime=16:00", "WorkWeekDays=Monday, Tuesday", "MonthShowWeekend=True", "MonthStatusDisplayType=Time");
                object[] shown = null;
                DialogResult result = ShowDialog(form =>
                {
                    // The snapshot is taken before any edit, because the lines below overwrite the
                    // same controls.
                    shown = new object[]
                    {
                        Find<CtrlTimeEdit>(form, "m_cboDayStartTime").TimeOfDay,
                        Find<CtrlTimeEdit>(form, "m_cboDayEndTime").TimeOfDay,
                        Find<WeekDaysCheckEdit>(form, "m_chkBoxWorkWeek").WeekDays,
                        Find<CheckEdit>(form, "m_chkMonthShowWeekend").Checked,
                        Find<ComboBoxEdit>(form, "m_cboMonthViewAppointmentDisplayOption").SelectedIndex
                    };
                    Find<CtrlTimeEdit>(form, "m_cboDayStartTime").TimeOfDay = new TimeSpan(9, 0, 0);
                    Find<CtrlTimeEdit>(form, "m_cboDayEndTime").TimeOfDay = new TimeSpan(17, 0, 0);
                    Find<CheckEdit>(form, "m_chkMonthShowWeekend").Checked = false;
                    Find<WeekDaysCheckEdit>(form, "m_chkBoxWorkWeek").WeekDays = WeekDays.Monday | WeekDays.Friday;
                    // Index 0 of the display option combo is what gets saved as "Bounds", as
                    // asserted below.
                    Find<ComboBoxEdit>(form, "m_cboMonthViewAppointmentDisplayOption").SelectedIndex = 0;
                    Find<SimpleButton>(form, "btnOK").PerformClick();
                });

                // The expected array follows the snapshot order: start, end, work days, show
                // weekend, status index.
                Assert.Equal(new object[] { new TimeSpan(7, 30, 0), new TimeSpan(16, 0, 0), WeekDays.Monday | WeekDays.Tuesday, true, 1 }, shown);
                Assert.Equal(DialogResult.OK, result);
                Dictionary<string, string> saved = ReadSettings();
                Assert.Equal("09:00", saved["DayStartTime"]);
                Assert.Equal("17:00", saved["DayEndTime"]);
                Assert.Equal("False", saved["MonthShowWeekend"]);
                Assert.Equal("Bounds", saved["MonthStatusDisplayType"]);
                // The work days are checked through CalendarConfig, the in-memory settings, rather
                // than through the file's text.
                Assert.Equal(WeekDays.Monday | WeekDays.Friday, CalendarConfig.InstanceOf().WorkWeekDays.GetWeekDays());

                // A fresh dialog that is built but never shown must already carry the saved
                // values.
                using (FrmViewSettings again = new FrmViewSettings())
                {
                    Assert.Equal(new TimeSpan(9, 0, 0), Find<CtrlTimeEdit>(again, "m_cboDayStartTime").TimeOfDay);
                    Assert.Equal(new TimeSpan(17, 0, 0), Find<CtrlTimeEdit>(again, "m_cboDayEndTime").TimeOfDay);
                    Assert.False(Find<CheckEdit>(again, "m_chkMonthShowWeekend").Checked);
                    // Compressing the weekend is offered only while the weekend is shown.
                    Assert.False(Find<CheckEdit>(again, "m_chkMonthCompressWeekend").Enabled);
                }
            });
        }

        [Fact]
        public void AStartAfterTheEndIsRefusedWithTheDialogLeftOpen()
        {
            Ui.Run(() =>
            {
                WriteSettings("DayStartTime=08:00", "DayEndTime=18:00");
                // The raw text is kept so the end of the test can prove that nothing at all was
                // written, not just that the two times are unchanged.
                string before = File.ReadAllText(SettingsPath);
                List<string> warnings = null;
                bool stayedOpen = false;
                DialogResult result = ShowDialog(form =>
                {
                    Find<CtrlTimeEdit>(form, "m_cboDayStartTime").TimeOfDay = new TimeSpan(15, 0, 0);
                    Find<CtrlTimeEdit>(form, "m_cboDayEndTime").TimeOfDay = new TimeSpan(10, 0, 0);
                    // The OK click raises a modal message box; AnswerMessageBoxes presses that
                    // box's OK button from its timer and returns the box's label text.
                    warnings = Ui.AnswerMessageBoxes(DialogResult.OK, () => Find<SimpleButton>(form, "btnOK").PerformClick());
                    // This is read right after the warning is dismissed: a visible dialog with
                    // DialogResult None means OK did not close it.
                    stayedOpen = form.Visible && form.DialogResult == DialogResult.None;
                    // Cancel then closes the dialog, so ShowDialog returns and yields Cancel.
                    Find<SimpleButton>(form, "btnCancel").PerformClick();
                });

                Assert.Equal(new[] { "The end of the work time must be later than its start." }, warnings);
                Assert.True(stayedOpen);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal(before, File.ReadAllText(SettingsPath));
            });
        }

        [Fact]
        public void SettingsStoredAsFalseStayFalseAfterOkWithNoChange()
        {
            Ui.Run(() =>
            {
                // Every boolean key is stored as False and the display type as Never, so that
                // pressing OK with no edits catches a dialog that saves defaults instead of the
                // values it loaded.
                WriteSettings("DayShowWorkTimeOnly=False", "MonthShowWeekend=False", "MonthCompressWeekend=False",
                    "MonthShowStartTime=False", "MonthShowEndTime=False", "MonthStatusDisplayType=Never");
                bool pickersEnabled = true;
                DialogResult result = ShowDialog(form =>
                {
                    pickersEnabled = Find<CtrlTimeEdit>(form, "m_cboDayStartTime").Enabled || Find<CtrlTimeEdit>(form, "m_cboDayEndTime").Enabled;
                    Find<SimpleButton>(form, "btnOK").PerformClick();
                });

                // The time pickers are off while the day is not limited to the work time.
                Assert.False(pickersEnabled);
                Assert.Equal(DialogResult.OK, result);
                Dictionary<string, string> saved = ReadSettings();
                foreach (string key in new[] { "DayShowWorkTimeOnly", "MonthShowWeekend", "MonthCompressWeekend", "MonthShowStartTime", "MonthShowEndTime" })
                {
                    // The message names the key, so a failure shows which setting flipped.
                    Assert.True(saved[key] == "False", key + " is " + saved[key]);
                }
                Assert.Equal("Never", saved["MonthStatusDisplayType"]);
            });
        }

        [Fact]
        public void ACalendarCreatedAfterTheSettingsAreSavedAppliesThem()
        {
            Ui.Run(() =>
            {
                // The finally block removes the file even when an assertion fails.
                WriteSettings("DayStartTime=07:30", "DayEndTime=16:00", "WorkWeekDays=Monday, Tuesday", "MonthShowWeekend=False");
                try
                {
                    using (CtrlBaseScheduler scheduler = new CtrlBaseScheduler())
                    {
                        // Start and end are compared as one tuple, so a failure shows both.
                        Assert.Equal((new TimeSpan(7, 30, 0), new TimeSpan(16, 0, 0)), (scheduler.DayView.WorkTime.Start, scheduler.DayView.WorkTime.End));
                        Assert.Equal(WeekDays.Monday | WeekDays.Tuesday, scheduler.WorkDays.GetWeekDays());
                        Assert.False(scheduler.MonthView.ShowWeekend);
                    }
                }
                finally
                {
                    // The other tests' calendars expect the default settings.
                    File.Delete(SettingsPath);
                }
            });
        }

        /// <summary>
        /// The act callback runs from WhileShown's timer inside the dialog's modal loop, so it must
        /// end by clicking OK or Cancel, or ShowDialog never returns. The dialog is disposed before
        /// the result comes back, so any reads of its controls must happen inside act.
        /// </summary>
        private static DialogResult ShowDialog(Action<Form> act)
        {
            DialogResult result = DialogResult.None;
            Ui.WhileShown(form => form is FrmViewSettings, act, () =>
            {
                using (FrmViewSettings dialog = new FrmViewSettings())
                {
                    result = dialog.ShowDialog();
                }
            });
            return result;
        }

        /// <summary>
        /// Control lookup by name is shared with AttendeesTests.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => AttendeesTests.Find<T>(parent, name);

        private static void WriteSettings(params string[] lines)
        {
            // The folder may not exist yet in a fresh settings location, and File.WriteAllLines
            // does not create it.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            File.WriteAllLines(SettingsPath, lines);
        }

        private static Dictionary<string, string> ReadSettings()
        {
            // Split is capped at two parts, so a value containing '=' stays whole. A line without
            // '=' makes p[1] throw, and a repeated key makes ToDictionary throw.
            return File.ReadAllLines(SettingsPath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }
    }
}
