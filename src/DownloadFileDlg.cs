/*
 * Declares a callback signature carrying a sender and a CalendarLong item.
 */
using PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.Library.BaseSchedulerControl;

public delegate void DownloadFileDlg(object sender, CalendarLong itemLong);
