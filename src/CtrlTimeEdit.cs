using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// 시간을 보여주는 ComboBox에대한 컨트롤
    /// 달력컨트롤에서 시간을 보기 위한 컨트롤
    /// </summary>
    public class CtrlTimeEdit : ComboBoxEdit
    {
        //---------------------------------------------------------------------
        // Designer 변수

        // 항목 텍스트 Map을 담고 있다.
        private System.Collections.Generic.Dictionary<string, int> _htItemMap;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 기본생성자
        /// </summary>
        public CtrlTimeEdit()
        {
            // 내부변수를 초기화한다.
            _htItemMap = new System.Collections.Generic.Dictionary<string, int>();

            // 컨트롤을 구성한다.
            InitializeComponent();

            // Control 에 대한 기본 설정을 한다.
            InitControl();
        }

        /// <summary>
        /// Control 을 초기화및 설정을 한다.
        /// </summary>
        private void InitControl()
        {
            // 텍스트 입력 방법
            this.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }
        //---------------------------------------------------------------------
        // Public

        /// <summary>
        /// CtrlTimeEdit 컨트롤에서 제공되는
        /// 30분 간격의 시간을 ComboBox 에 넣어 놓는다.
        /// </summary>
        /// <param name="addDay">날짜를 추가할지 유무를 설정한다.</param>
        public void LoadControls(bool addDay)
        {
            // 텍스트 입력 방법
            this.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            // The addDay argument is never read; both overloads fill the list the same way, and
            // each call replaces the list with the 48 items.
            ComboBoxItem item;
            this.Properties.Items.Clear();

            DateTime dateTemp = DateTime.MinValue;

            // 30분 간격으로 24시간관 총 48개를 추가 시켜준다.
            for (int i = 0; i < 48; i++)
            {
                // Starting from DateTime.MinValue, i = 3 gives 01:30; the text uses the current
                // culture's short time pattern, so the items match what TimeOfDay's setter
                // produces.
                item = new ComboBoxItem(dateTemp.AddMinutes(30 * i).ToShortTimeString());

                // TimeEdit 에 추가함
                this.Properties.Items.Add(item);
            }
        }

        /// <summary>
        /// CtrlTimeEdit 컨트롤에서 제공되는
        /// 30분 간격의 시간을 ComboBox 에 넣어 놓는다.
        /// </summary>
	    public void LoadControls()
        {
            // 날짜를 추가한다.
            this.LoadControls(true);
        }
        /// <summary>
        /// 시간을 입력
        /// 타입은 HH:mm 이어야 함
        /// </summary>
        public TimeSpan TimeOfDay
        {
            get
            {
                if (this.SelectedItem != null)
                {
                    // The item text is parsed with the current culture, so it must be one of the
                    // culture-formatted strings added by LoadControls; it is parsed onto today's
                    // date, and subtracting the date leaves only the time.
                    DateTime tempDate = DateTime.Parse((string)this.SelectedItem);
                    // For an item reading 01:30 this returns a TimeSpan of 1 hour 30 minutes.
                    return tempDate - tempDate.Date;
                }
                else
                    return new TimeSpan();
            }
            set
            {
                // Adding to DateTime.MinValue turns the span into a time of day; a span of 24
                // hours or more rolls over to a later day, and a negative span throws.
                DateTime dateTime = DateTime.MinValue + value;

                // Selection works by matching text, so only spans that land on a half-hour step
                // match an item in the list.
                this.SelectedItem = dateTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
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
