using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Server.StandIn;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Object;
using ClientGlobal = PELDEBEX.Client.Global.Global;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>
    /// Runs test code on one UI thread, as the Windows Forms driver expects, and answers the modal
    /// windows the code under test opens.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            // The settings file goes to a folder of the test run, not the user's own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "calendar-tests-" + Guid.NewGuid().ToString("N")));
            Thread thread = new Thread(() =>
            {
                foreach (Action action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            form.Dispose();
                        }
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Lets pending window messages and posted calls run.</summary>
        public static void DoEvents()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// While <paramref name="action"/> runs, each window that <paramref name="match"/> accepts is handed to
        /// <paramref name="answer"/> once it is shown (a modal one from inside its own message loop).
        /// </summary>
        public static void WhileShown(Func<Form, bool> match, Action<Form> answer, Action action)
        {
            HashSet<Form> seen = new HashSet<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Visible && !seen.Contains(form) && match(form))
                        {
                            seen.Add(form);
                            answer(form);
                        }
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>Answers every message box shown while <paramref name="action"/> runs; returns their texts.</summary>
        public static List<string> AnswerMessageBoxes(DialogResult result, Action action)
        {
            List<string> texts = new List<string>();
            WhileShown(form => form.GetType() == typeof(Form) && form.Modal, form =>
            {
                texts.Add(form.Controls.OfType<Label>().First().Text);
                form.Controls.OfType<Button>().First(b => b.DialogResult == result).PerformClick();
            }, action);
            return texts;
        }
    }

    /// <summary>The log-in the client does: the server stand-in with its data, and the user's globals.</summary>
    public static class Session
    {
        public static ServerStandIn LogIn(DateTime? today = null)
        {
            ServerStandIn server = ServerStandIn.Load(null, today);
            ServerProvider.Server = server;
            ClientGlobal.LoginUserId = server.Users[0].Id;
            ClientGlobal.LoginContactId = server.Users[0].ContactId;
            ClientGlobal.LoginContact = ContactDB.ContactFromContactId(ClientGlobal.LoginContactId);
            ClientGlobal.SharedCalendarOwnerId = Guid.Empty;
            ClientGlobal.IsClientConnected = true;
            return server;
        }
    }

    /// <summary>
    /// The calendar joined as example/Program.cs does: the log-in, a CtrlBaseScheduler with its storage, and the
    /// user's items turned into appointments by the calendar module. Its editors open with Show(), as the control
    /// opens them.
    /// </summary>
    internal sealed class CalendarHost : IDisposable
    {
        /// <summary>A fixed future day, so no stored reminder falls due while a test runs.</summary>
        public static readonly DateTime Day = new DateTime(2031, 3, 4);

        public CalendarHost(DateTime? today = null, Action<ServerStandIn> data = null)
        {
            Server = Session.LogIn(today);
            data?.Invoke(Server);
            MainForm = new Form { Width = 1100, Height = 750 };
            ClientGlobal.FrmMain = MainForm;
            Scheduler = new CtrlBaseScheduler { Dock = DockStyle.Fill };
            Scheduler.Storage = new SchedulerStorage();
            CalendarModule.Storage = Scheduler.Storage;
            foreach (CalendarLong calendar in Server.Calendars.Where(c => c.Calendar.OwnerId == ClientGlobal.LoginUserId))
            {
                Add(calendar);
            }
            MainForm.Controls.Add(Scheduler);
            MainForm.Show();
        }

        public ServerStandIn Server { get; }
        public Form MainForm { get; }
        public CtrlBaseScheduler Scheduler { get; }

        public static List<FrmEditAppointment> Editors => Application.OpenForms.OfType<FrmEditAppointment>().ToList();

        public Appointment Add(CalendarLong calendar)
        {
            IModule module = ModuleInfoCollection.InstanceOf()["Calendar"].PrimaryModule;
            return ((ParameterEventArgs<Appointment>)module.PerformAction(
                CustomFieldNames.StringResources.Get(10744), null, new ConvertCalendarToAppointmentEventArgs(calendar))).Value;
        }

        public Appointment Item(string subject) => Scheduler.Storage.Appointments.Items.Single(a => a.Subject == subject);

        public FrmEditAppointment Open(Appointment appointment) => Shown(() => Scheduler.ShowEditAppointmentForm(appointment));

        public FrmEditAppointment Open(string subject) => Open(Item(subject));

        /// <summary>A new appointment in the half-hour cell at <paramref name="start"/>, linked to the entities.</summary>
        public FrmEditAppointment OpenNew(DateTime start, params Entity[] entities)
        {
            Scheduler.SelectCell(start, false);
            return Shown(() => Scheduler.CreateAppointment(new NewAppointmentEventArgs { Entities = entities.ToList() }));
        }

        private static FrmEditAppointment Shown(Action open)
        {
            open();
            Ui.DoEvents();
            return Application.OpenForms.OfType<FrmEditAppointment>().Last();
        }

        public static CalendarLong CalendarOf(Appointment appointment) => (CalendarLong)appointment.CustomFields[CalendarConstant.CALENDARITEMCUSTOMFIELD];

        /// <summary>A designer control of a form (no public path reaches it).</summary>
        public static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        public void Dispose()
        {
            SchedulerStorage storage = CalendarModule.Storage;
            MainForm.Dispose();
            storage.Dispose();
            ClientGlobal.FrmMain = null;
            ClientGlobal.IsClientConnected = true;
        }
    }
}
