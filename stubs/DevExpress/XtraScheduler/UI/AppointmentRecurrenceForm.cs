// Stand-in for DevExpress XtraScheduler.UI (the suite is not obtainable here): AppointmentRecurrenceForm, the recurrence dialog.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>
    /// Edits the recurrence of a pattern copy: start date, daily / weekly (week days) / monthly (day) / yearly (day and
    /// month) every N, and the range. OK writes it into the pattern's RecurrenceInfo (DialogResult.OK), "Remove
    /// recurrence" answers DialogResult.Abort, Cancel DialogResult.Cancel.
    /// </summary>
    public class AppointmentRecurrenceForm : XtraForm
    {
        private readonly Appointment _pattern;
        private readonly DateTimePicker _start = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly RadioButton[] _types = new RadioButton[4];
        private readonly NumericUpDown _periodicity = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 50 };
        private readonly Label _unit = new Label { AutoSize = true };
        private readonly WeekDaysCheckEdit _weekDays = new WeekDaysCheckEdit { Size = new Size(320, 48) };
        private readonly Label _dayLabel = new Label { Text = "Day", AutoSize = true };
        private readonly NumericUpDown _dayNumber = new NumericUpDown { Minimum = 1, Maximum = 31, Width = 50 };
        private readonly ComboBox _month = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly RadioButton _noEnd = new RadioButton { Text = "No end date", Size = new Size(100, 22) };
        private readonly RadioButton _endAfter = new RadioButton { Text = "End after:", Size = new Size(100, 22) };
        private readonly RadioButton _endBy = new RadioButton { Text = "End by:", Size = new Size(100, 22) };
        private readonly NumericUpDown _occurrences = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 60 };
        private readonly DateTimePicker _end = new DateTimePicker { Format = DateTimePickerFormat.Short };

        public AppointmentRecurrenceForm(Appointment pattern, FirstDayOfWeek firstDayOfWeek, AppointmentFormController controller)
        {
            _pattern = pattern;
            Text = "Appointment Recurrence";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(470, 330);
            _weekDays.FirstDayOfWeek = firstDayOfWeek;
            for (int m = 1; m <= 12; m++)
                _month.Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(m));

            Add(this, new Label { Text = "Start:", AutoSize = true }, 12, 15);
            Add(this, _start, 60, 12, 120);

            GroupBox patternBox = new GroupBox { Text = "Recurrence pattern", Location = new Point(12, 44), Size = new Size(446, 140) };
            string[] names = { "Daily", "Weekly", "Monthly", "Yearly" };
            for (int i = 0; i < 4; i++)
            {
                _types[i] = new RadioButton { Text = names[i], Size = new Size(95, 22) };
                _types[i].CheckedChanged += (s, e) => UpdateVisibility();
                Add(patternBox, _types[i], 12, 22 + i * 26);
            }
            Add(patternBox, new Label { Text = "Every", AutoSize = true }, 120, 26);
            Add(patternBox, _periodicity, 160, 22);
            Add(patternBox, _unit, 216, 26);
            Add(patternBox, _weekDays, 120, 54);
            Add(patternBox, _dayLabel, 120, 62);
            Add(patternBox, _dayNumber, 160, 58);
            Add(patternBox, _month, 216, 58);
            Controls.Add(patternBox);

            GroupBox rangeBox = new GroupBox { Text = "Range of recurrence", Location = new Point(12, 192), Size = new Size(446, 92) };
            Add(rangeBox, _noEnd, 12, 18);
            Add(rangeBox, _endAfter, 12, 40);
            Add(rangeBox, _occurrences, 120, 40);
            Add(rangeBox, new Label { Text = "occurrences", AutoSize = true }, 186, 44);
            Add(rangeBox, _endBy, 12, 62);
            Add(rangeBox, _end, 120, 62, 120);
            Controls.Add(rangeBox);

            SimpleButton ok = new SimpleButton { Text = "OK", Location = new Point(176, 294), Size = new Size(90, 24) };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", Location = new Point(272, 294), Size = new Size(90, 24) };
            SimpleButton remove = new SimpleButton { Text = "Remove recurrence", Location = new Point(12, 294), Size = new Size(130, 24) };
            ok.Click += (s, e) =>
            {
                ApplyPattern();
                DialogResult = DialogResult.OK;
            };
            cancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            remove.Click += (s, e) => DialogResult = DialogResult.Abort;
            Controls.AddRange(new Control[] { ok, cancel, remove });
            AcceptButton = ok;
            CancelButton = cancel;

            IRecurrenceInfo info = pattern.RecurrenceInfo;
            DateTime start = info.Start.Date;
            _start.Value = start;
            SetPattern(info.Type, info.Periodicity, info.WeekDays, info.Range, info.OccurrenceCount, info.End < start ? start : info.End,
                info.DayNumber > 0 ? info.DayNumber : start.Day, info.Month > 0 ? info.Month : start.Month);
        }

        /// <summary>Sets the editors (what a user would choose); 0 for day number or month keeps the current value.</summary>
        public void SetPattern(RecurrenceType type, int periodicity, WeekDays weekDays, RecurrenceRange range, int occurrenceCount, DateTime end,
            int dayNumber = 0, int month = 0)
        {
            int index = type == RecurrenceType.Weekly ? 1 : type == RecurrenceType.Monthly ? 2 : type == RecurrenceType.Yearly ? 3 : 0;
            _types[index].Checked = true;
            _periodicity.Value = Math.Max(1, Math.Min(999, periodicity));
            _weekDays.WeekDays = weekDays;
            if (dayNumber > 0)
                _dayNumber.Value = Math.Min(31, dayNumber);
            if (month > 0)
                _month.SelectedIndex = Math.Min(12, month) - 1;
            (range == RecurrenceRange.OccurrenceCount ? _endAfter : range == RecurrenceRange.EndByDate ? _endBy : _noEnd).Checked = true;
            _occurrences.Value = Math.Max(1, Math.Min(999, occurrenceCount));
            _end.Value = end.Date;
            UpdateVisibility();
        }

        /// <summary>Writes the editors into the pattern (its start date keeps the time of day and duration) and its RecurrenceInfo: what OK does.</summary>
        public void ApplyPattern()
        {
            RecurrenceInfo info = _pattern.RecurrenceInfo;
            DateTime start = _start.Value.Date + _pattern.Start.TimeOfDay;
            _pattern.Start = start;
            info.Start = start;
            info.AllDay = _pattern.AllDay;
            // Each type here has only a plain every-N choice, unlike the DevExpress form, which
            // also offers "every weekday" for daily patterns and week-of-month choices for monthly
            // and yearly ones.
            info.Type = _types[1].Checked ? RecurrenceType.Weekly : _types[2].Checked ? RecurrenceType.Monthly : _types[3].Checked ? RecurrenceType.Yearly : RecurrenceType.Daily;
            info.Periodicity = (int)_periodicity.Value;
            info.WeekDays = _weekDays.WeekDays != 0 ? _weekDays.WeekDays : OccurrenceCalculator.DayFlag(start);
            info.DayNumber = (int)_dayNumber.Value;
            info.Month = _month.SelectedIndex + 1;
            // This is always None because the stub has no week-of-month editors, so a pattern that
            // had a week of month loses it when OK is pressed.
            info.WeekOfMonth = WeekOfMonth.None;
            info.Range = _endAfter.Checked ? RecurrenceRange.OccurrenceCount : _endBy.Checked ? RecurrenceRange.EndByDate : RecurrenceRange.NoEndDate;
            info.OccurrenceCount = (int)_occurrences.Value;
            info.End = _end.Value.Date < start.Date ? start.Date : _end.Value.Date;
        }

        private void UpdateVisibility()
        {
            bool weekly = _types[1].Checked, monthly = _types[2].Checked, yearly = _types[3].Checked;
            _unit.Text = weekly ? "week(s) on:" : monthly ? "month(s)" : yearly ? "year(s)" : "day(s)";
            _weekDays.Visible = weekly;
            _dayLabel.Visible = _dayNumber.Visible = monthly || yearly;
            _month.Visible = yearly;
        }

        private static void Add(Control parent, Control control, int x, int y, int width = 0)
        {
            control.Location = new Point(x, y);
            if (width > 0)
                control.Width = width;
            parent.Controls.Add(control);
        }
    }
}
