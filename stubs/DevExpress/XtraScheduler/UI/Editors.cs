// Stand-in for DevExpress XtraScheduler.UI (the suite is not obtainable here): status, label and resource combo editors, WeekDaysCheckEdit.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>A drop-down of one of the storage's lists; the selected item is the edit value.</summary>
    public abstract class StorageItemEdit<T, TItem> : ComboBoxEdit where T : class where TItem : class, T
    {
        private SchedulerStorage _storage;

        protected StorageItemEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        /// <summary>Fills the items with the storage's list, keeping the selected one (matched by Id).</summary>
        public SchedulerStorage Storage
        {
            get => _storage;
            set
            {
                _storage = value;
                T current = EditValue as T;
                Properties.Items.Clear();
                if (value != null)
                    Properties.Items.AddRange(ItemsOf(value).Cast<object>().ToArray());
                if (current != null)
                    EditValue = value == null ? current : ItemsOf(value).GetById(IdOf(current)) ?? current;
            }
        }

        protected abstract IdCollection<TItem> ItemsOf(SchedulerStorage storage);

        protected abstract object IdOf(T item);
    }

    /// <summary>A drop-down of the storage's statuses; the selected item is the AppointmentStatus.</summary>
    public class AppointmentStatusEdit : StorageItemEdit<IAppointmentStatus, AppointmentStatus>
    {
        public IAppointmentStatus AppointmentStatus
        {
            get => EditValue as IAppointmentStatus;
            set => EditValue = value;
        }

        protected override IdCollection<AppointmentStatus> ItemsOf(SchedulerStorage storage) => storage.Appointments.Statuses;

        protected override object IdOf(IAppointmentStatus item) => item.Id;
    }

    /// <summary>A drop-down of the storage's labels; the selected item is the AppointmentLabel.</summary>
    public class AppointmentLabelEdit : StorageItemEdit<IAppointmentLabel, IAppointmentLabel>
    {
        public IAppointmentLabel AppointmentLabel
        {
            get => EditValue as IAppointmentLabel;
            set => EditValue = value;
        }

        protected override IdCollection<IAppointmentLabel> ItemsOf(SchedulerStorage storage) => storage.Appointments.Labels;

        protected override object IdOf(IAppointmentLabel item) => item.Id;
    }

    /// <summary>The resource of an appointment; the storage has no resources, so the list stays empty and the id is kept as set.</summary>
    public class AppointmentResourceEdit : ComboBoxEdit
    {
        public AppointmentResourceEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public SchedulerStorage Storage { get; set; }

        public object ResourceId
        {
            get => EditValue;
            set => EditValue = value;
        }
    }

    /// <summary>Seven check boxes, one per week day, in the order of FirstDayOfWeek (two rows when the control is tall enough).</summary>
    public class WeekDaysCheckEdit : BaseStyleControl
    {
        private readonly CheckBox[] _boxes = new CheckBox[7];
        private FirstDayOfWeek _firstDayOfWeek = FirstDayOfWeek.System;
        private bool _updating;

        public WeekDaysCheckEdit()
        {
            for (int i = 0; i < 7; i++)
            {
                DayOfWeek day = (DayOfWeek)i;
                _boxes[i] = new CheckBox { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day), Tag = day, BackColor = Color.Transparent };
                _boxes[i].CheckedChanged += (s, e) =>
                {
                    if (!_updating)
                        WeekDaysChanged?.Invoke(this, EventArgs.Empty);
                };
            }
            Controls.AddRange(_boxes);
            Size = new Size(372, 47);
        }

        public event EventHandler WeekDaysChanged;

        public WeekDays WeekDays
        {
            get
            {
                WeekDays days = 0;
                for (int i = 0; i < 7; i++)
                    if (_boxes[i].Checked)
                        days |= (WeekDays)(1 << i);
                return days;
            }
            set
            {
                if (value == WeekDays)
                    return;
                _updating = true;
                for (int i = 0; i < 7; i++)
                    _boxes[i].Checked = (value & (WeekDays)(1 << i)) != 0;
                _updating = false;
                WeekDaysChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public FirstDayOfWeek FirstDayOfWeek
        {
            get => _firstDayOfWeek;
            set
            {
                _firstDayOfWeek = value;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int first = _firstDayOfWeek == FirstDayOfWeek.System ? (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : (int)_firstDayOfWeek - 1;
            int rows = Height >= 40 ? 2 : 1, perRow = rows == 2 ? 4 : 7;
            int width = Width / perRow, height = Height / rows;
            for (int i = 0; i < 7; i++)
            {
                CheckBox box = _boxes[(first + i) % 7];
                box.Bounds = new Rectangle(i % perRow * width, i / perRow * height, width, Math.Min(height, 24));
            }
        }
    }
}
