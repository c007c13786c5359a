/*
 * Modal dialog that hosts CtrlViewSettings with Apply and cancel buttons, with all captions taken
 * from LanguageService and refreshed on a language change. Apply validates the interval, saves
 * through the control and closes with DialogResult.OK. Cancel closes through its designer-set
 * DialogResult without saving.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

using PELDEBEX.Library.WindowsAPI;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public class FrmViewSettings : XtraForm
	{
		private System.ComponentModel.IContainer components;
		private CtrlViewSettings ctrlViewSettings;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;

		public FrmViewSettings()
		{
			InitializeComponent();
			Prepare();
			RegisterEvents();
		}

		#region Prepare
		private void Prepare()
		{
			this.ctrlViewSettings.Init();
			PrepareControl();
		}
		#endregion

		#region Register Events
		private void RegisterEvents()
		{
			// Only Apply needs a handler. The cancel button closes the dialog through its
			// DialogResult and the form's CancelButton setting, and Enter reaches this handler
			// through AcceptButton.
			this.btnOK.Click += new System.EventHandler(this.btnApply_Click);

			LanguageService.LanguageChanged += new LanguageChangedDlg(this.LanguageChanged);
		}
		#endregion

		#region Control Events

		private void btnApply_Click(object sender, EventArgs e)
		{
			// An invalid interval shows a warning and keeps the dialog open with nothing saved.
			if(!ctrlViewSettings.IsIntervalValid())
			{
				string message = LanguageService.GetString(StringId.Msg_IntervalTimeSelect);
				string caption = LanguageService.ProductName;
				PELDEBEXMessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			ctrlViewSettings.SaveSettings();
			
			// btnOK has no DialogResult of its own, so the caller sees OK only on this path.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Language Event
		private void LanguageChanged(object sender, string cultureName)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() =>
				{
					PrepareControl();
				}));
				return;
			}

			PrepareControl();
		}

		private void PrepareControl()
		{
			this.Text = LanguageService.GetString(StringId.Calendar_SettingCaption);
			this.btnOK.Text = LanguageService.GetString(StringId.Class_TxtApply);
			this.btnCancel.Text = LanguageService.GetString(StringId.Class_LblNo);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribing stops the language event from holding this form after disposal.
				LanguageService.LanguageChanged -= new LanguageChangedDlg(this.LanguageChanged);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmViewSettings));
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.ctrlViewSettings = new CtrlViewSettings();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(332, 335);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(235, 336);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			// 
			// ctrlViewSettings
			// 
			this.ctrlViewSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ctrlViewSettings.Location = new System.Drawing.Point(0, 0);
			this.ctrlViewSettings.Name = "ctrlViewSettings";
			this.ctrlViewSettings.Size = new System.Drawing.Size(420, 330);
			this.ctrlViewSettings.TabIndex = 0;
			// 
			// FrmViewSettings
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(420, 372);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctrlViewSettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmViewSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
