using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Icon;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Server.StandIn;
using Xunit;
using ClientGlobal = PELDEBEX.Client.Global.Global;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>The address book that picks a meeting's attendees, and the dialog of their answers.</summary>
    public class AttendeesTests
    {
        private static readonly Guid Lukas = new Guid("10000000-0000-0000-0000-000000000002");

        [Fact]
        public void TheChosenPanelEntriesAreAddedWithTheirIcons()
        {
            Ui.Run(() =>
            {
                Session.LogIn();
                List<string> listed = null;
                List<(string, int)> added = null;
                // Both flags start true, so Assert.False only passes if the callback really read
                // the button state and found it disabled.
                bool addBefore = true;
                bool addAfterwards = true;
                IList<EntityEmail> chosen = ShowAddressBook(new EntityEmail[0], form =>
                {
                    listed = PanelList(form).Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    // Nothing is selected in the panel list yet, so Add is expected to be
                    // disabled.
                    addBefore = Find<SimpleButton>(form, "m_btnAdd").Enabled;

                    // Pick matches item text exactly. A contact and a company are added in one
                    // click and a project in a second click, which leaves three participant nodes.
                    Pick(form, "Nordwind Trading", "Peter Novak");
                    Find<SimpleButton>(form, "m_btnAdd").PerformClick();
                    Pick(form, "Website relaunch");
                    Find<SimpleButton>(form, "m_btnAdd").PerformClick();

                    // Each participant node carries its EntityEmail in Tag and its icon index in
                    // ImageIndex, so each pair checks both the entry and the icon chosen for its
                    // entity type.
                    added = Participants(form).Nodes.Select(n => (((EntityEmail)n.Tag).Name, n.ImageIndex)).ToList();
                    // This is read after both adds, and the test expects Add to be disabled again.
                    addAfterwards = Find<SimpleButton>(form, "m_btnAdd").Enabled;
                    Find<SimpleButton>(form, "m_btnOK").PerformClick();
                });

                // The panel lists contacts first, then the company, then the project, in exactly
                // this order.
                Assert.Equal(new[] { "Anna Berg", "Peter Novak", "Maria Lind", "Tom Fischer", "Jonas Weber", "Nordwind Trading", "Website relaunch" }, listed);
                // The panel hands them over in its own order.
                Assert.Equal(new[] { ("Peter Novak", ControlIconList.Contact), ("Nordwind Trading", ControlIconList.Company), ("Website relaunch", ControlIconList.Project) }, added);
                Assert.False(addBefore);
                Assert.False(addAfterwards);
                Assert.Equal(new[] { "Peter Novak", "Nordwind Trading", "Website relaunch" }, chosen.Select(e => e.Name));
                Assert.Equal("peter.novak@nordwind.example.com", chosen[0].EmailAddress);
            });
        }

        [Fact]
        public void AddingAnEntryAgainWarnsAndKeepsOne()
        {
            Ui.Run(() =>
            {
                Session.LogIn();
                List<string> warnings = null;
                // The book starts with one linked entry, which is then picked again together with
                // a new one.
                IList<EntityEmail> chosen = ShowAddressBook(new[] { Email("Peter Novak") }, form =>
                {
                    Pick(form, "Peter Novak", "Maria Lind");
                    // AnswerMessageBoxes closes each box with OK and returns their texts. The
                    // duplicate gives exactly one warning, while the new entry is still added and
                    // the old one is not doubled.
                    warnings = Ui.AnswerMessageBoxes(DialogResult.OK, () => Find<SimpleButton>(form, "m_btnAdd").PerformClick());
                    Find<SimpleButton>(form, "m_btnOK").PerformClick();
                });

                Assert.Equal(new[] { "The contact \"Peter Novak\" is already in the list." }, warnings);
                Assert.Equal(new[] { "Peter Novak", "Maria Lind" }, chosen.Select(e => e.Name));
            });
        }

        [Fact]
        public void InitEntitiesFillsTheListSilentlyAndRemoveTakesTheSelectedOut()
        {
            Ui.Run(() =>
            {
                Session.LogIn();
                EntityEmail peter = Email("Peter Novak");
                // The same object appears twice in given. InitEntities must drop the second copy
                // without a warning, which leaves 4 nodes.
                EntityEmail[] given = { peter, Email("Maria Lind"), Email("Nordwind Trading"), Email("Tom Fischer"), peter };
                int shown = 0;
                bool removeEnabled = false;
                IList<EntityEmail> chosen = null;
                // Message boxes are captured around the whole dialog, so a warning raised by
                // InitEntities before ShowDialog would also be counted.
                List<string> warnings = Ui.AnswerMessageBoxes(DialogResult.OK, () => chosen = ShowAddressBook(given, form =>
                {
                    TreeList list = Participants(form);
                    shown = list.Nodes.Count;
                    // Selecting the second and third nodes enables Remove. Removing them leaves
                    // the first and fourth entries.
                    list.Selection.Set(new[] { list.Nodes[1], list.Nodes[2] });
                    removeEnabled = Find<SimpleButton>(form, "m_btnRemove").Enabled;
                    Find<SimpleButton>(form, "m_btnRemove").PerformClick();
                    Find<SimpleButton>(form, "m_btnOK").PerformClick();
                }));

                Assert.Empty(warnings);
                Assert.Equal(4, shown);
                Assert.True(removeEnabled);
                Assert.Equal(new[] { "Peter Novak", "Tom Fischer" }, chosen.Select(e => e.Name));
            });
        }

        [Fact]
        public void OnASharedCalendarOkRefusesEntriesItsOwnerDoesNotOwnAndSystemEntriesOtherThanContacts()
        {
            Ui.Run(() =>
            {
                Session.LogIn();
                // A non-empty owner id makes OK check each entry against that owner.
                ClientGlobal.SharedCalendarOwnerId = Lukas;
                List<string> refused = new List<string>();
                bool stayedOpen = true;
                IList<EntityEmail> chosen = ShowAddressBook(new[] { Email("Eva Kraus"), Email("Peter Novak"), Email("Sales team"), Email("Baltic Logistics"), Email("Anna Berg") }, form =>
                {
                    TreeList list = Participants(form);
                    // First pass: OK refuses index 1 (the contact Lukas does not own), and
                    // removing index 1 leaves that list's next entry at index 1. Second pass: OK
                    // refuses that system group at index 1, and it is removed too. The third OK
                    // then succeeds with three entries.
                    for (int i = 0; i < 2; i++)
                    {
                        refused.AddRange(Ui.AnswerMessageBoxes(DialogResult.OK, () => Find<SimpleButton>(form, "m_btnOK").PerformClick()));
                        // The flag is ANDed over both passes, so the form closing after either
                        // refused OK fails the test.
                        stayedOpen &= form.Visible;
                        list.Selection.Set(new[] { list.Nodes[1] });
                        Find<SimpleButton>(form, "m_btnRemove").PerformClick();
                    }
                    Find<SimpleButton>(form, "m_btnOK").PerformClick();
                });

                Assert.Equal(new[]
                {
                    "The owner of the shared calendar does not own the contact \"Peter Novak\".",
                    "\"Sales team\" cannot be added to a shared calendar."
                }, refused);
                Assert.True(stayedOpen);
                // Eva Kraus and Baltic Logistics are Lukas's; Anna's own contact stands for a user and passes.
                Assert.Equal(new[] { "Eva Kraus", "Baltic Logistics", "Anna Berg" }, chosen.Select(e => e.Name));
            });
        }

        [Fact]
        public void TheAttendeeDialogListsTheOrganizerFirstThenEachParticipantsAnswer()
        {
            Ui.Run(() =>
            {
                // The organizer's address also appears among the participants. The dialog is
                // expected to show it once, first, as Organizer with status None, and the other
                // participants after it in the given order.
                Calendar meeting = new Calendar
                {
                    Organizer = "anna.berg@example.com",
                    OrganizerName = "Anna Berg",
                    Participants = new[]
                    {
                        new Participant { Name = "Peter Novak", Email = "peter.novak@nordwind.example.com", Status = ParticipantStatus.Accept },
                        new Participant { Name = "Anna Berg", Email = "anna.berg@example.com", Status = ParticipantStatus.Accept },
                        new Participant { Name = "Maria Lind", Email = "maria.lind@nordwind.example.com", Status = ParticipantStatus.Decline },
                        new Participant { Name = "Tom Fischer", Email = "tom.fischer@mail.example.net", Status = ParticipantStatus.None }
                    }
                };
                List<string> captions = null;
                List<string> rows = null;
                // The first delegate picks which form to act on, the second reads the form and
                // closes it, and the third opens it modally.
                Ui.WhileShown(form => form is FrmAttendee, form =>
                {
                    TreeList list = Find<TreeList>(form, "m_lvwAttendees");
                    captions = list.Columns.Select(c => c.Caption).ToList();
                    // For each node, the display texts of the Name, Role and Status columns are
                    // joined with " | ". Columns are found by caption, so their order does not
                    // matter, but Single throws if a caption is missing or repeated.
                    rows = list.Nodes.Select(n => string.Join(" | ", new[] { "Name", "Role", "Status" }.Select(caption => n.GetDisplayText(list.Columns.Single(c => c.Caption == caption))))).ToList();
                    // Closing the form ends the ShowDialog call in the third delegate.
                    form.Close();
                }, () =>
                {
                    using (FrmAttendee dialog = new FrmAttendee(meeting))
                    {
                        dialog.ShowDialog();
                    }
                });

                Assert.Equal(new[] { "Name", "Role", "Status" }, captions);
                // Names show with the address in angle brackets, and the status values show as
                // Accepted, Declined or None.
                Assert.Equal(new[]
                {
                    "Anna Berg<anna.berg@example.com> | Organizer | None",
                    "Peter Novak<peter.novak@nordwind.example.com> | Attendee | Accepted",
                    "Maria Lind<maria.lind@nordwind.example.com> | Attendee | Declined",
                    "Tom Fischer<tom.fischer@mail.example.net> | Attendee | None"
                }, rows);
            });
        }

        /// <summary>Opens the address book as the editor does; returns SelectedItems after OK, else null.</summary>
        private static IList<EntityEmail> ShowAddressBook(IList<EntityEmail> linked, Action<FrmAddressBook> act)
        {
            // Stays null if the dialog closes any way other than OK.
            IList<EntityEmail> chosen = null;
            Ui.WhileShown(form => form is FrmAddressBook, form => act((FrmAddressBook)form), () =>
            {
                using (FrmAddressBook dialog = new FrmAddressBook())
                {
                    // InitEntities runs before ShowDialog, so the participants list is already
                    // filled when the test's action sees the form.
                    dialog.InitEntities(linked);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        chosen = dialog.SelectedItems;
                    }
                }
            });
            return chosen;
        }

        /// <summary>The business panel's list in the address book.</summary>
        private static ListView PanelList(FrmAddressBook form)
        {
            // Reads the form's panel field by name. The panel must hold exactly one ListView, or
            // Single throws.
            return CalendarHost.Field<Panel>(form, "m_pnlBusinessPanel").Controls.OfType<ListView>().Single();
        }

        /// <summary>Selects the named entries of the panel's list, as a user does.</summary>
        private static void Pick(FrmAddressBook form, params string[] names)
        {
            foreach (ListViewItem item in PanelList(form).Items)
            {
                // Every item's selection is set, so an earlier selection whose text is not in
                // names is cleared.
                item.Selected = names.Contains(item.Text);
            }
        }

        private static TreeList Participants(Form form)
        {
            return Find<TreeList>(form, "m_lvwParticipants");
        }

        /// <summary>The stand-in's contact, company, project or group of that name.</summary>
        private static IEntityItem Item(string name)
        {
            ServerStandIn server = (ServerStandIn)ServerProvider.Server;
            Entity entity = server.Contacts.Where(c => c.Name == name).Select(c => new Entity(EntityType.Contact, c.ContactId))
                .Concat(server.Companies.Where(c => c.Name == name).Select(c => new Entity(EntityType.Company, c.CompanyId)))
                .Concat(server.Projects.Where(p => p.Name == name).Select(p => new Entity(EntityType.Project, p.Id)))
                .Concat(server.Groups.Where(g => g.Name == name).Select(g => new Entity(EntityType.Group, g.Id)))
                .Single();
            // CommonDB turns the entity reference into the item that EntityEmail is built from.
            return CommonDB.GetEntityItem(entity);
        }

        private static EntityEmail Email(string name)
        {
            return new EntityEmail(Item(name));
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. Exactly one control must match, or Single throws, and
            // the cast throws if it is of another type.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
