/*
 * Runs a dialog where the user builds a list of participants. A business panel module shown in the
 * left panel reports multi-selections, and the Add button copies them into the right-hand tree
 * list. Items that are already listed raise a warning instead of being added, and Remove deletes
 * the highlighted rows. Callers can pre-fill the list with InitEntities and read it back through
 * SelectedItems. OK closes with DialogResult.OK only after CheckShareCalendar passes. When a
 * shared calendar is being viewed, that check requires each item to belong to the share owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	/// <summary>
	/// Summary description for FrmAddressBook.
	/// </summary>
	public class FrmAddressBook : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraTreeList.TreeList m_lvwParticipants;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_columnName;
		private System.Windows.Forms.Panel m_pnlBusinessPanel;
		private DevExpress.XtraEditors.LabelControl lblShared;
		private DevExpress.XtraEditors.LabelControl lblBook;
		private DevExpress.XtraEditors.SimpleButton m_btnOK;
		private DevExpress.XtraEditors.SimpleButton m_btnCancel;
		private System.Windows.Forms.GroupBox pnlMain;
		private DevExpress.XtraEditors.SimpleButton m_btnRemove;
		private DevExpress.XtraEditors.SimpleButton m_btnAdd;
		private DevExpress.XtraEditors.LabelControl lblDLGName;
		/// <summary>
		/// Created in InitForm and shown inside m_pnlBusinessPanel. Its MultiSelect event fills
		/// m_pItemsToAdd.
		/// </summary>
		private IModule m_pBusinessPanelModule = null;
		/// <summary>
		/// Entities from the module's latest multi-selection, waiting for Add. Null means nothing
		/// is pending, which disables Add. It is set back to null after every Add.
		/// </summary>
		private IList<IEntityItem> m_pItemsToAdd;

		public FrmAddressBook()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitForm must run before InitEvents, because InitEvents registers a handler on
			// m_pBusinessPanelModule, which stays null until InitForm creates it.
			InitForm();
			InitEvents();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddressBook));
			this.m_lvwParticipants = new DevExpress.XtraTreeList.TreeList();
			this.m_columnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.m_pnlBusinessPanel = new System.Windows.Forms.Panel();
			this.lblShared = new DevExpress.XtraEditors.LabelControl();
			this.lblBook = new DevExpress.XtraEditors.LabelControl();
			this.m_btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.m_btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.pnlMain = new System.Windows.Forms.GroupBox();
			this.m_btnRemove = new DevExpress.XtraEditors.SimpleButton();
			this.m_btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.lblDLGName = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).BeginInit();
			this.SuspendLayout();
			//
			// m_lvwParticipants
			//
			this.m_lvwParticipants.AllowDrop = true;
			this.m_lvwParticipants.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lvwParticipants.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.m_columnName});
			this.m_lvwParticipants.Location = new System.Drawing.Point(453, 77);
			this.m_lvwParticipants.Name = "m_lvwParticipants";
			this.m_lvwParticipants.OptionsBehavior.Editable = false;
			this.m_lvwParticipants.OptionsNavigation.MoveOnEdit = false;
			this.m_lvwParticipants.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.m_lvwParticipants.OptionsSelection.MultiSelect = true;
			this.m_lvwParticipants.OptionsView.ShowButtons = false;
			this.m_lvwParticipants.OptionsView.ShowHorzLines = false;
			this.m_lvwParticipants.OptionsView.ShowIndicator = false;
			this.m_lvwParticipants.OptionsView.ShowRoot = false;
			this.m_lvwParticipants.OptionsView.ShowVertLines = false;
			this.m_lvwParticipants.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
			this.m_lvwParticipants.Size = new System.Drawing.Size(224, 325);
			this.m_lvwParticipants.TabIndex = 50;
			//
			// m_columnName
			//
			this.m_columnName.Caption = "Name";
			this.m_columnName.FieldName = "Name";
			this.m_columnName.MinWidth = 27;
			this.m_columnName.Name = "m_columnName";
			this.m_columnName.OptionsColumn.AllowEdit = false;
			this.m_columnName.OptionsColumn.AllowMove = false;
			this.m_columnName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.m_columnName.OptionsColumn.ReadOnly = true;
			this.m_columnName.OptionsColumn.ShowInCustomizationForm = false;
			this.m_columnName.Visible = true;
			this.m_columnName.VisibleIndex = 0;
			this.m_columnName.Width = 155;
			//
			// m_pnlBusinessPanel
			//
			this.m_pnlBusinessPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlBusinessPanel.Location = new System.Drawing.Point(16, 77);
			this.m_pnlBusinessPanel.Name = "m_pnlBusinessPanel";
			this.m_pnlBusinessPanel.Size = new System.Drawing.Size(362, 325);
			this.m_pnlBusinessPanel.TabIndex = 42;
			//
			// lblShared
			//
			this.lblShared.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblShared.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblShared.Location = new System.Drawing.Point(453, 58);
			this.lblShared.Name = "lblShared";
			this.lblShared.Size = new System.Drawing.Size(224, 13);
			this.lblShared.TabIndex = 49;
			this.lblShared.Text = "Selected";
			//
			// lblBook
			//
			this.lblBook.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblBook.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblBook.Location = new System.Drawing.Point(16, 58);
			this.lblBook.Name = "lblBook";
			this.lblBook.Size = new System.Drawing.Size(362, 13);
			this.lblBook.TabIndex = 48;
			this.lblBook.Text = "Address book";
			//
			// m_btnOK
			//
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnOK.Location = new System.Drawing.Point(259, 434);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(84, 28);
			this.m_btnOK.TabIndex = 46;
			this.m_btnOK.Text = "OK";
			//
			// m_btnCancel
			//
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(349, 434);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(84, 28);
			this.m_btnCancel.TabIndex = 47;
			this.m_btnCancel.Text = "Cancel";
			//
			// pnlMain
			//
			this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMain.Location = new System.Drawing.Point(-1, 418);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(694, 3);
			this.pnlMain.TabIndex = 45;
			this.pnlMain.TabStop = false;
			//
			// m_btnRemove
			//
			this.m_btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnRemove.Location = new System.Drawing.Point(394, 218);
			this.m_btnRemove.Name = "m_btnRemove";
			this.m_btnRemove.Size = new System.Drawing.Size(44, 24);
			this.m_btnRemove.TabIndex = 44;
			this.m_btnRemove.Text = "Remove";
			//
			// m_btnAdd
			//
			this.m_btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnAdd.Location = new System.Drawing.Point(394, 188);
			this.m_btnAdd.Name = "m_btnAdd";
			this.m_btnAdd.Size = new System.Drawing.Size(44, 24);
			this.m_btnAdd.TabIndex = 43;
			this.m_btnAdd.Text = "Add";
			//
			// lblDLGName
			//
			this.lblDLGName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDLGName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblDLGName.Location = new System.Drawing.Point(16, 16);
			this.lblDLGName.Name = "lblDLGName";
			this.lblDLGName.Size = new System.Drawing.Size(661, 13);
			this.lblDLGName.TabIndex = 41;
			this.lblDLGName.Text = "Select participants";
			//
			// FrmAddressBook
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(692, 474);
			this.Controls.Add(this.m_lvwParticipants);
			this.Controls.Add(this.m_pnlBusinessPanel);
			this.Controls.Add(this.lblShared);
			this.Controls.Add(this.lblBook);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.m_btnRemove);
			this.Controls.Add(this.m_btnAdd);
			this.Controls.Add(this.lblDLGName);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(532, 408);
			this.Name = "FrmAddressBook";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Address Book";
			((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Functions
		private void InitForm()
		{
			SuspendLayout();

			m_lvwParticipants.SelectImageList = ControlIconList.ImageList;
			// Every flag here is fixed except the fourth, which follows whether the
			// CompanyAccessHierarchy client feature is enabled.
			LoadOptionsArgs loadOptions = new LoadOptionsArgs(false, true, true, PELDEBEX.Client.Global.Global.IsEnabled(ClientFeatureType.CompanyAccessHierarchy), false, null, null, null, null, null);
			m_pBusinessPanelModule = ModuleInfoCollection.InstanceOf()[ModuleDefaultInfo.BusinessPanelModuleInfo]
				.CreateModule(ModuleInfoCollection.DefaultModule, loadOptions, false);
			m_pBusinessPanelModule.ShowUI(false, m_pnlBusinessPanel, true);

			m_btnAdd.Enabled = false;
			m_btnRemove.Enabled = false;
			// Cancel is the default result, so closing the window any other way reports Cancel.
			// Only the OK handler sets OK.
			this.DialogResult = DialogResult.Cancel;

			// Applies the localized texts once at start-up. Later changes arrive through the
			// LanguageChanged event that InitEvents subscribes.
			LanguageService_LanguageChanged();

			ResumeLayout(false);
		}

		private void InitEvents()
		{
			m_btnAdd.Click += new System.EventHandler(this.m_btnAdd_Click);
			m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
			m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			m_lvwParticipants.SelectionChanged += new EventHandler(m_lvwParticipants_SelectionChanged);

            m_pBusinessPanelModule.AddSupportedEvent(CompanyBusinessPanelEvent.MultiSelect, OnMultiEntitySelect, false);
			LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageService_LanguageChanged);
		}
		#endregion


		#region event handle
		private System.EventArgs OnMultiEntitySelect(string sEvent, object sender, System.EventArgs e)
		{
			// Events from any sender other than this dialog's own module are ignored.
			if (sender != m_pBusinessPanelModule)
                return null;
            MultiEntityArgs args = (MultiEntityArgs)e;
			// Copies the entities into a new list that replaces any earlier pending selection
			// rather than merging with it.
			m_pItemsToAdd = new List<IEntityItem>(args.Entities);
			UpdateButton();
			return null;
		}

		/// <summary>
		/// Update button status
		/// </summary>
		private void UpdateButton()
		{
			// Add is enabled while a module selection is pending. Remove is enabled while at least
			// one row is highlighted.
			m_btnAdd.Enabled = m_pItemsToAdd != null;
			m_btnRemove.Enabled = m_lvwParticipants.Selection.Count != 0;
		}

		/// <summary>
		/// Wraps each item in an EntityEmail and stores it in node.Tag, where IsAdded and
		/// SelectedItems read it back. A duplicate shows one warning and the loop goes on with the
		/// remaining items. Entity types other than Contact, Company and Project get a row but no
		/// icon.
		/// </summary>
		private void AddItems(IEnumerable<IEntityItem> items)
		{
			foreach (IEntityItem item in items)
			{
                EntityEmail entityEmail = new EntityEmail(item);
				DevExpress.XtraTreeList.Nodes.TreeListNode node;

				if (IsAdded(entityEmail))
				{
					PELDEBEXMessageBox.Show(this, 
						LanguageService.GetString("PUB_AddressBook_DuplicateItemMsg", Entity.GetEntityName(item.EntityType, true, true).ToLower(), item.Name),
						LanguageService.GetString(StringLibrary.Warning),
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
				else
				{
					node = m_lvwParticipants.AppendNode(new object[] { item.Name }, null);
					node.Tag = entityEmail;
					if (item.EntityType == EntityType.Contact)
					{
						node.ImageIndex = ControlIconList.Contact;
						node.SelectImageIndex = ControlIconList.Contact;
					}
					else if (item.EntityType == EntityType.Company)
					{
						node.ImageIndex = ControlIconList.Company;
						node.SelectImageIndex = ControlIconList.Company;
					}
                    else if (item.EntityType == EntityType.Project)
                    {
                        node.ImageIndex = ControlIconList.Project;
                        node.SelectImageIndex = ControlIconList.Project;
                    }
				}
			}
		}

		/// <summary>
		/// Scans every row and compares its Tag with == against the candidate, so the cost grows
		/// with the list length. The cast assumes every node carries an EntityEmail tag, as every
		/// node this class adds does.
		/// </summary>
		private bool IsAdded(EntityEmail item)
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in m_lvwParticipants.Nodes)
			{
				EntityEmail itemInNode = (EntityEmail)node.Tag;
				if (item == itemInNode)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns every row in list order, not only the highlighted ones. A new list is built on
		/// each call.
		/// </summary>
		public IList<EntityEmail> SelectedItems
		{
			get
			{
				List<EntityEmail> items = new List<EntityEmail>();
				foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in m_lvwParticipants.Nodes)
				{
					EntityEmail item = (EntityEmail)node.Tag;
					items.Add(item);
				}
				return items;
			}
		}

		/// <summary>
		/// Unlike AddItems, this skips duplicates silently and stores the given EntityEmail objects
		/// themselves. Because rows are appended during the loop, repeats within the input list are
		/// skipped as well.
		/// </summary>
		public void InitEntities(IList<EntityEmail> items)
		{
			foreach(EntityEmail item in items)
			{
				if (! IsAdded(item))
				{
					DevExpress.XtraTreeList.Nodes.TreeListNode node = m_lvwParticipants.AppendNode(new object[] { item.Name }, null);
					node.Tag = item;
					if (item.EntityType == EntityType.Contact)
					{
						node.ImageIndex = ControlIconList.Contact;
						node.SelectImageIndex = ControlIconList.Contact;
					}
					else if (item.EntityType == EntityType.Company)
					{
						node.ImageIndex = ControlIconList.Company;
						node.SelectImageIndex = ControlIconList.Company;
					}
                    else if (item.EntityType == EntityType.Project)
                    {
                        node.ImageIndex = ControlIconList.Project;
                        node.SelectImageIndex = ControlIconList.Project;
                    }
				}
			}
		}
		private void m_btnAdd_Click(object sender, System.EventArgs e)
		{
			AddItems(m_pItemsToAdd);
			// Clearing the pending selection means repeated clicks cannot add the same entities
			// again; a fresh MultiSelect event is needed.
			m_pItemsToAdd = null;
			UpdateButton();
		}

		private void m_btnRemove_Click(object sender, System.EventArgs e)
		{
			// Walks the selection from the end, so that if removing a node also drops it from
			// Selection, the indices still to visit remain valid.
			for (int i = m_lvwParticipants.Selection.Count - 1; i >= 0; --i)
			{
				m_lvwParticipants.Nodes.Remove(m_lvwParticipants.Selection[i]);
			}
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			
			try
			{
				// The check can make several server calls, so a wait cursor is shown. The finally
				// block restores the cursor even if one of those calls throws.
				Cursor.Current = Cursors.WaitCursor;
				if (CheckShareCalendar())
                {
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns true at once unless a shared calendar is being viewed. Otherwise it asks the
		/// online-user module for the share owner's Guid and loads that user's contacts, companies
		/// and projects. It then checks each selected item and stops at the first failure, showing
		/// a message. For example, with a listed Contact A found in the contacts and a Company B
		/// absent from the companies, A passes, B triggers the no-owner message, and false keeps
		/// the dialog open.
		/// </summary>
		private bool CheckShareCalendar()
		{ 
			if (PELDEBEX.Client.Global.Global.IsViewingSharedCalendar)
			{
                ParameterEventArgs<System.Guid> args = (ParameterEventArgs<System.Guid>)ModuleInfoCollection.InstanceOf()[ModuleDefaultInfo.OnlineUserBusinessPanelModuleInfo].PrimaryModule.PerformAction(OnlineUserAction.GetShareOwner, this, null);
				IList<ContactOwner> contacts = ServerProvider.Server.ContactDB.LoadAllContactsByUserId(args.Value);
				IList<CompanyOwner> companies = ServerProvider.Server.CompanyDB.LoadAllCompaniesByUserId(args.Value);
                IList<ProjectShort> cases = ServerProvider.Server.ProjectDB.LoadAllProjectsByUserId(args.Value);
				foreach (EntityEmail item in this.SelectedItems)
				{
					// System contacts pass without any ownership lookup. A system item of any
					// other type fails immediately.
					if (item.IfSystem)
					{
						if (item.EntityType == EntityType.Contact)
						{
							continue;
						}
						else
						{
							PELDEBEXMessageBox.Show(this, LanguageService.GetString("PUB_AddressBook_InValidItemMsg", item.Name), LanguageService.GetString("PUB_CommonString_Error"),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
							Cursor.Current = Cursors.Default;
							return false;
						}
					}

					
					bool isTheItemOwner = false;
					switch (item.EntityType)
					{
						case EntityType.Contact:
							foreach (ContactOwner contact in contacts)
							{
								if (contact.ContactId == item.Id)
								{
									isTheItemOwner = true;
									break;
								}
							}
							break;
						case EntityType.Company:
							foreach (CompanyOwner company in companies)
							{
								if (company.CompanyId == item.Id)
								{
									isTheItemOwner = true;
									break;
								}
							}
							break;
                        case EntityType.Project:
                            foreach (ProjectShort case_ in cases)
							{
                                if (case_.Id == item.Id)
								{
									isTheItemOwner = true;
									break;
								}
							}
							break;
					}
					// An entity type outside the three cases leaves the flag false, so such items
					// are always rejected here.
					if (isTheItemOwner == false)
					{
						PELDEBEXMessageBox.Show(this, LanguageService.GetString("PUB_AddressBook_NoOwnerMsg", Entity.GetEntityName(item.EntityType, true, true).ToLower(), item.Name), 
							LanguageService.GetString("PUB_CommonString_Error"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
			}
			return true;
		}
		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void m_lvwParticipants_SelectionChanged(object sender, System.EventArgs e)
		{
			UpdateButton();
		}
		#endregion

		private void LanguageService_LanguageChanged(object sender, string language)
		{
			// The event may be raised off the UI thread. BeginInvoke queues the refresh onto the
			// UI thread without waiting, before any control is touched.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(LanguageService_LanguageChanged));
				return;
			}
			LanguageService_LanguageChanged();
		}
		private void LanguageService_LanguageChanged()
		{
			m_columnName.Caption = LanguageService.GetString("PUB_AddressBook_ColumnName");
			lblBook.Text = LanguageService.GetString("PUB_AddressBook_AllAddress");
			lblShared.Text = LanguageService.GetString("PUB_AddressBook_SelectList");
			lblDLGName.Text = LanguageService.GetString("PUB_AddressBook_Text");
			// The OK button is captioned with the localized "Add" string rather than "OK".
			m_btnOK.Text = LanguageService.GetString("PUB_CommonString_Add");
			m_btnCancel.Text = LanguageService.GetString("PUB_CommonString_Cancel");
			this.Text = LanguageService.GetString("PUB_AddressBook_Title");
		}

		/// <summary>
		/// Detaches the handler from the static LanguageChanged event, so the event no longer
		/// references this form once it is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//unsubscribe events
                PELDEBEX.Client.Language.LanguageService.LanguageChanged -= new LanguageChangedDlg(LanguageService_LanguageChanged);

				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
