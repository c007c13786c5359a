/*
 * Declares a contract with one query that maps Guid keys to arrays of status values for a schedule
 * range.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace PELDEBEX.Library.BaseSchedulerControl;

public interface ISchedulerManager
{
	Dictionary<Guid, AppointmentStatusType[]> GetStatuses(ScheduleRange range);
}
