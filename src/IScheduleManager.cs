/*
 * Declares a contract that returns, for a ScheduleRange, an array of AppointmentStatusType values
 * per Guid key.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public interface IScheduleManager
    {
        // Get statuses of schedule
        Dictionary<Guid, AppointmentStatusType[]> GetStatuses(ScheduleRange range);
        
    }
}
