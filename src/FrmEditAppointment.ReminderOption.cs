/*
 * Pairs a language key with a reminder lead time for the appointment editor. ToString turns the
 * key into text in the current language, and GetDuration hands back the time span.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors;

using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Language;

using PELDEBEX.ServerCluster.Entity;

using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.WindowsAPI;

using PELDEBEX.Utils.Common;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public partial class FrmEditAppointment : XtraForm
	{
		#region FrmEditAppointment class private
		private class ReminderOption
		{
			private readonly string labelKey;
			private readonly TimeSpan duration;

			public TimeSpan GetDuration()
			{
				return duration;
			}
			public ReminderOption(string text, TimeSpan d)
			{
				labelKey = text;
				duration = d;
			}
			public override string ToString()
			{
				// The key is resolved on every call rather than stored as text, so the label
				// follows whatever language is current when it is asked for.
				return LanguageService.GetString(labelKey);
			}
		}
		#endregion
	}
}
