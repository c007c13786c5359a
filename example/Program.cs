using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell;
using PELDEBEX.Library.BaseSchedulerControl;
using PELDEBEX.Server.StandIn;
using PELDEBEX.ServerCluster.Calendar;
using ClientGlobal = PELDEBEX.Client.Global.Global;

namespace PELDEBEX.Example
{
    /// <summary>
    /// The calling client's part: logs a user in against the server stand-in, fills the storage with the
    /// user's calendar items and shows the view selector over the calendar, with a button for its settings.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ServerStandIn server = ServerStandIn.Load(args.Length > 0 ? args[0] : null);
            ServerProvider.Server = server;

            LogIn(server.Users[0].Id);

            Form mainForm = new Form { Text = "Calendar", Width = 1100, Height = 750 };
            ClientGlobal.FrmMain = mainForm;
            CtrlBaseScheduler scheduler = new CtrlBaseScheduler { Dock = DockStyle.Fill };
            scheduler.Storage = new DevExpress.XtraScheduler.SchedulerStorage();
            CalendarModule.Storage = scheduler.Storage;
            IModule calendarModule = ModuleInfoCollection.InstanceOf()["Calendar"].PrimaryModule;
            foreach (CalendarLong calendar in server.Calendars)
            {
                if (calendar.Calendar.OwnerId == ClientGlobal.LoginUserId)
                {
                    calendarModule.PerformAction(CustomFieldNames.StringResources.Get(10744), null, new ConvertCalendarToAppointmentEventArgs(calendar));
                }
            }

            CtrlViewSelector viewSelector = new CtrlViewSelector { Dock = DockStyle.Left, Width = 160 };
            viewSelector.ViewType = scheduler.ActiveViewType;
            viewSelector.OnViewChanged += (sender, e) => scheduler.ActiveViewType = viewSelector.ViewType;
            Button settingsButton = new Button { Text = "Settings...", Dock = DockStyle.Right, Width = 100 };
            settingsButton.Click += (sender, e) =>
            {
                using (FrmViewSettings settings = new FrmViewSettings())
                {
                    if (settings.ShowDialog(mainForm) != DialogResult.OK)
                    {
                        return;
                    }
                }
                // The calendar reads the settings when it is created: a new one takes the old one's place.
                CtrlBaseScheduler old = scheduler;
                scheduler = new CtrlBaseScheduler { Dock = DockStyle.Fill, Storage = old.Storage, ActiveViewType = old.ActiveViewType };
                mainForm.Controls.Remove(old);
                old.Dispose();
                mainForm.Controls.Add(scheduler);
                scheduler.BringToFront();
            };
            // The shell's part when an editor opens a linked entity: here it shows which one.
            Actions.Register("DevBar_BS_Common", "DevBar_BS_Common_View", (action, sender, e) =>
            {
                SelectItemsArgs selected = (SelectItemsArgs)e;
                MessageBox.Show(mainForm, selected.EntityType + ": " + selected.Items[0].Name, "Open");
                return null;
            });
            Panel top = new Panel { Dock = DockStyle.Top, Height = 40 };
            top.Controls.Add(viewSelector);
            top.Controls.Add(settingsButton);
            mainForm.Controls.Add(scheduler);
            mainForm.Controls.Add(top);
            Application.Run(mainForm);
        }

        /// <summary>What the client does at log-in: the user, the user's contact and the connection flag.</summary>
        private static void LogIn(Guid userId)
        {
            ClientGlobal.LoginUserId = userId;
            ClientGlobal.LoginContactId = UserDB.UserFromUserId(userId).ContactId;
            ClientGlobal.LoginContact = ContactDB.ContactFromContactId(ClientGlobal.LoginContactId);
            ClientGlobal.IsClientConnected = true;
        }
    }
}
