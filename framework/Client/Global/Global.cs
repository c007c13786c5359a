using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Global
{
    /// <summary>Session state of the client; the host fills it in at log-in.</summary>
    public static class Global
    {
        private static string _tempPath;
        private static string _outgoingEmailPath;

        public static Guid LoginUserId { get; set; }

        public static Guid LoginContactId { get; set; }

        public static ContactItem LoginContact { get; set; }

        public static Form FrmMain { get; set; }

        public static bool IsClientConnected { get; set; } = true;

        /// <summary>Owner of the calendar being viewed when it is another user's; empty for the own calendar.</summary>
        public static Guid SharedCalendarOwnerId { get; set; }

        public static bool IsViewingSharedCalendar => SharedCalendarOwnerId != Guid.Empty && SharedCalendarOwnerId != LoginUserId;

        /// <summary>Default reminder, in minutes before start.</summary>
        public static int ReminderTime { get; set; } = 15;

        /// <summary>Licensed client features.</summary>
        public static HashSet<ClientFeatureType> EnabledFeatures { get; } = new HashSet<ClientFeatureType>();

        public static string TempPath
        {
            get => _tempPath ?? (_tempPath = CreateFolder(Path.Combine(Path.GetTempPath(), "PELDEBEX")));
        }

        public static string OutgoingEmailPath
        {
            get => _outgoingEmailPath ?? (_outgoingEmailPath = CreateFolder(Path.Combine(TempPath, "Outgoing")));
        }

        public static bool IsEnabled(ClientFeatureType feature)
        {
            return EnabledFeatures.Contains(feature);
        }

        private static string CreateFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
