using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	/// <summary>
	/// Drop-down of times of day in half-hour steps. Each entry's text maps to its position in the
	/// list, and TimeOfDay reads position i as the list's first time plus i × 30 minutes.
	/// </summary>
	public class ctrlTimeEdit : ComboBoxEdit
    {
        /// <summary>
        /// Maps entry text to list index. Keys must be unique, because Dictionary.Add throws on a
        /// repeated text.
        /// </summary>
        private Dictionary<string, int> m_values = new Dictionary<string, int>();
        /// <summary>The time of the list's first entry: midnight, or the start given to ReloadControls.</summary>
        private TimeSpan m_start;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region XtraUserControl
		public ctrlTimeEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            InitControls();
        }

        private void InitControls()
        {
            // Hides the text box so a value can only be picked from the list, never typed.
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;

        }
        /// <summary>
        /// Loads the controls.
        /// </summary>
        public void LoadControls(bool addDay)
        {
            // Fills a fixed day of 48 entries, from 12:00 AM at index 0 to 11:30 PM at index 47.
            // Each index times 30 gives the clock time, for example index 19 is 570 minutes,
            // "09:30 AM". Items is cleared first, so the stored indices match the list.
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;

            // A fresh list and map, so entries from an earlier fill are dropped.
            Properties.Items.Clear();
            m_values = new Dictionary<string, int>();
            m_start = TimeSpan.Zero;
            
            ComboBoxItem item = new ComboBoxItem("12:00 AM");
            int index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("12:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("01:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("01:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("02:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("02:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("03:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("03:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("04:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("04:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("05:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("05:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("06:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("06:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("07:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("07:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("08:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("08:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("09:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("09:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("10:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("10:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("11:00 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("11:30 AM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("12:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("12:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("01:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("01:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("02:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("02:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("03:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("03:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("04:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("04:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("05:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("05:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("06:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("06:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("07:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("07:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("08:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("08:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("09:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("09:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("10:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("10:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("11:00 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            item = new ComboBoxItem("11:30 PM");
            index = Properties.Items.Add(item);
            m_values.Add(item.Value as string, index);
            // The extra entry sits at index 48, which TimeOfDay reads as 1440 minutes, one full
            // day (1.00:00:00).
            if (addDay)
            {
                item = new ComboBoxItem("12:00 AM (+1 day)");
                index = Properties.Items.Add(item);
                m_values.Add(item.Value as string, index);
            }
        }

        /// <summary>
        /// Rebuilds the list from start up to 11:30 PM in half-hour steps. A start after 11:30 PM
        /// leaves the list empty. Indices count from start, so index 0 is start itself.
        /// </summary>
        public void ReloadControls(TimeSpan start)
        {
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;

            Properties.Items.Clear();
            m_values = new Dictionary<string, int>();
            m_start = start;

            ComboBoxItem item;
            int index;
            // Last entry of the day; the <= test keeps 11:30 PM in the list.
            TimeSpan span = new TimeSpan(23, 30, 0);
            while (start <= span)
            {
                // Hours are not zero-padded here, so an entry reads "1:30 PM" where LoadControls
                // writes "01:30 PM".
                string hours = start.Hours.ToString();
                string minutes = start.Minutes.ToString("00");

                string am_pm = "AM";
                // 12:00 through 23:30 are PM. Hours above 12 drop 12, so 13:30 shows as "1:30 PM"
                // while 12:00 stays "12:00 PM"; the midnight hour shows as 12, "12:30 AM".
                if (start.Hours == 0)
                    hours = "12";
                if (start.Hours >= 12)
                    am_pm = "PM";

                if (start.Hours > 12)
                    hours = (start.Hours - 12).ToString();

                item = new ComboBoxItem(string.Format("{0}:{1} {2}", hours, minutes, am_pm));
                index = Properties.Items.Add(item);
                m_values.Add(item.Value as string, index);
                start += new TimeSpan(0, 30, 0);
            }
        }
        /// <summary>
        /// This overload includes the "+1 day" entry.
        /// </summary>
        public void LoadControls()
        {
            LoadControls(true);
        }

        public TimeSpan TimeOfDay
        {
            get
            {
                // With nothing selected the result is zero. The indexer throws
                // KeyNotFoundException for a text that is not in m_values.
                if (SelectedItem != null)
                {
                    // Index times 30 minutes past the first entry: index 3 of a list from midnight
                    // gives 90 minutes, which is 1:30 AM.
                    TimeSpan span = m_start + new TimeSpan(0, (m_values[SelectedItem as string] * 30), 0);
                    return span;
                }
                else
                    return new TimeSpan(0);
            }
            set
            {
                TimeSpan span = value;
                // The cast is applied before the division, so this is integer division and rounds
                // down to the half hour past the first entry. For example, in a list from midnight
                // 9:45 is 585 minutes, and 585 / 30 = 19, which is "09:30 AM". A full day of 1440
                // minutes selects index 48, the "+1 day" entry.
                int index = (int)(span - m_start).TotalMinutes / 30;
                SelectedIndex = index;
            }
        }
		#endregion
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
