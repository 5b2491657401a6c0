/*
 * Lets an administrator move a user between two list boxes: the groups the user belongs to and all
 * the other groups. Page_Load finds the user by UserID, takes the full group list from the admin
 * object, and fills the lists only on the first request. The two click handlers apply each
 * selected change through the business objects and then move the list item across. Every exception
 * is forwarded to OnError.
 */
namespace SyleLix.WebSite.Users.Controls 
{
	public class UserGroups : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.WebControls.Button btnUnassignGroup;
		protected System.Web.UI.WebControls.Button btnAssignGroup;
		protected System.Web.UI.WebControls.ListBox lstUnassignedUserGroups;
		protected System.Web.UI.WebControls.ListBox lstAssignedUserGroups;

		SyleLix.Library.BOL.UserSession _session;
		/// <summary>
		/// The host sets this through UserID before this control's Load event, because Page_Load
		/// uses it to find the user.
		/// </summary>
		long _userid;
		SyleLix.Library.BOL.UserGroups _usergroups;
		SyleLix.Library.BOL.User _user;

		SyleLix.Library.Delegates.EventFailed evOnError;
		
		public long UserID 
		{
			get { return _userid; }
			set { _userid = value; }
		}

		public event SyleLix.Library.Delegates.EventFailed OnError 
		{
			add { evOnError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Combine(evOnError, value); }
			remove { evOnError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Remove(evOnError, value); }
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			try 
			{
				_session = GetSession();

				// Without admin rights nothing is loaded and _usergroups and _user stay null, so a
				// later button click throws and the exception reaches OnError.
				if (this._session.UserDetails.PermUserHasAdminRights == SyleLix.Library.Enums.PermissionResult.Allowed) 
				{
					SyleLix.Library.BOL.Admin admin = SyleLix.WebSite.Global.GetAdminClass(_session);
					if (_user == null) _user = SyleLix.Library.BOL.Users.Find(_session, _userid);
					if (_usergroups == null) _usergroups = admin.UserGroups;

					// On postbacks the lists are not rebuilt, so the items and selections posted
					// by the browser survive for the click handlers.
					if (!this.IsPostBack) 
					{
						
						this.lstUnassignedUserGroups.Items.Clear();
						this.lstAssignedUserGroups.Items.Clear();

						foreach(SyleLix.Library.BOL.UserGroup uGroup in _usergroups) 
						{
							System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(uGroup.Title, uGroup.ID.ToString());

							// Each group lands in exactly one list, decided by its own membership
							// check for this user.
							if (uGroup.UserIsAssigned(_session, _user))
								lstAssignedUserGroups.Items.Add(item);
							else
								lstUnassignedUserGroups.Items.Add(item);
						}
					}
				}
			} 
			catch(System.Exception E) 
			{
				if (evOnError != null)
					evOnError(E);
			}
		}

		private void btnUnassignGroup_Click(object sender, System.EventArgs e)
		{
			SyleLix.Library.Utilities.Utils U = new SyleLix.Library.Utilities.Utils();

			try 
			{
				// Walking from the last index down keeps the indices of unvisited items unchanged
				// when a selected item is removed. A forward loop would skip the item after each
				// removal.
				for(int i = lstAssignedUserGroups.Items.Count-1; i >= 0; i--) 
				{
					if (lstAssignedUserGroups.Items[i].Selected) 
					{
						// A value that does not parse becomes -1 before the group lookup.
						long groupID = U.StrToIntDef(lstAssignedUserGroups.Items[i].Value, -1);
						SyleLix.Library.BOL.UserGroup uGroup = _usergroups.IndexOf(groupID);
						uGroup.UserRemove(_session, _user);

						
						System.Web.UI.WebControls.ListItem item = this.lstAssignedUserGroups.Items[i];
				
						this.lstUnassignedUserGroups.Items.Add(item);
						// Clearing the selection stops the moved item showing as selected in its
						// new list. The same ListItem object is added there before it is removed
						// here.
						item.Selected = false;
						this.lstAssignedUserGroups.Items.Remove(item);
					}
				}
			} 
			catch(System.Exception E) 
			{
				if (evOnError != null)
					evOnError(E);
			}
		}

		private void btnAssignGroup_Click(object sender, System.EventArgs e)
		{
			SyleLix.Library.Utilities.Utils U = new SyleLix.Library.Utilities.Utils();

			try 
			{
				for(int i = lstUnassignedUserGroups.Items.Count-1; i >= 0; i--) 
				{
					if (lstUnassignedUserGroups.Items[i].Selected) 
					{
						// Same steps as the unassign handler, using UserAdd with the two lists
						// swapped.
						long groupID = U.StrToIntDef(lstUnassignedUserGroups.Items[i].Value, -1);
						SyleLix.Library.BOL.UserGroup uGroup = _usergroups.IndexOf(groupID);
						uGroup.UserAdd(_session, _user);

						
						System.Web.UI.WebControls.ListItem item = this.lstUnassignedUserGroups.Items[i];
				
						this.lstAssignedUserGroups.Items.Add(item);
						item.Selected = false;
						this.lstUnassignedUserGroups.Items.Remove(item);
					}
				}
			} 
			catch(System.Exception E) 
			{
				if (evOnError != null)
					evOnError(E);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnUnassignGroup.Click += new System.EventHandler(this.btnUnassignGroup_Click);
			this.btnAssignGroup.Click += new System.EventHandler(this.btnAssignGroup_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
