/*
 * Admin user control that edits one user group's title and active flag and can delete the group,
 * reporting each outcome through events. The host page must assign UserGroup on every request,
 * including postbacks, because both button handlers work on the stored _usergroup. On first load
 * the property copies the group into the inputs. On postbacks the posted input values are kept.
 * Update and delete go through AdminClass and then raise OnUpdate or OnDelete, and any exception
 * raised inside either handler is passed to OnError subscribers.
 */
namespace SyleLix.WebSite.Admin.Controls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library.Utilities;
	using SyleLix.Library.Enums;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Delegates;

	using SyleLix.WebSite.Classes;

	public class EditUserGroup : BaseAdminControlClass
	{
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.CheckBox cbConfirmDelete;
		protected System.Web.UI.WebControls.Button btnUpdate;
		protected System.Web.UI.WebControls.Label lblGroupType;
		protected System.Web.UI.WebControls.CheckBox cbActive;
		protected System.Web.UI.HtmlControls.HtmlInputText txtUserGroupName;
		/// <summary>
		/// Group being edited; only the UserGroup setter assigns it, so it stays null until the
		/// host sets the property.
		/// </summary>
		protected UserGroup _usergroup;

		#region events
		/// <summary>
		/// Each event has a private backing field behind public add/remove accessors; handlers
		/// raise through the field after a null check, since it is null while nobody has
		/// subscribed.
		/// </summary>
		private event EventUserGroup _eventupdate;
		public event EventUserGroup OnUpdate {add {_eventupdate += value;} remove {_eventupdate -= value;}}
		private event EventUserGroup _eventdelete;
		public event EventUserGroup OnDelete {add {_eventdelete += value;} remove {_eventdelete -= value;}}
		private event EventError _eventerror;
		public event EventError OnError {add {_eventerror += value;} remove {_eventerror -= value;}}
		#endregion

		public UserGroup UserGroup
		{
			get{return _usergroup;} 
			set
			{
				_usergroup = value;
				// The field is assigned before this check, so passing null leaves _usergroup null
				// and then throws.
				if(_usergroup == null) throw new Exception("Invalid UserGroup Property");
				// Inputs are filled only on first load; on a postback this would overwrite the
				// values the user typed before btnUpdate_Click reads them.
				if(!IsPostBack)
				{
					txtUserGroupName.Value = _usergroup.Title;
					cbActive.Checked = _usergroup.Active;
				}

				// can't edit special group...
				btnDelete.Enabled = _usergroup.GroupType != UserGroupType.Special;
				// The confirmation box follows the delete button, so a Special group can neither
				// be confirmed nor deleted.
				cbConfirmDelete.Enabled = btnDelete.Enabled;

				// Special groups also keep their active flag locked, but their title input stays
				// editable.
				cbActive.Enabled = _usergroup.GroupType != UserGroupType.Special;
                lblGroupType.Text = _usergroup.GroupType.ToString();
			}

		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Button Events
		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// An empty name throws into the catch below, so nothing is saved and only OnError
				// fires.
				if(txtUserGroupName.Value == string.Empty) throw new Exception("Invalid User Group Name");

				// The in-memory group takes the new values before UserGroupUpdate runs, so they
				// stay on the object even if the save throws.
				_usergroup.Title = txtUserGroupName.Value;
				_usergroup.Active = cbActive.Checked;
				AdminClass.UserGroupUpdate(_usergroup);
				// Listeners hear about the update only after UserGroupUpdate returned without
				// throwing.
				if(_eventupdate != null) _eventupdate(this,new UserGroupEventArgs(_usergroup));
			}
			catch(Exception ex)
			{
				if(_eventerror != null) _eventerror(this,new ErrorEventArgs(ex));
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(!cbConfirmDelete.Checked) return; // nothing happens without the confirmation box
				// If the delete throws, OnDelete is skipped and the exception goes to OnError; an
				// unchecked box returns silently with no event at all.
				AdminClass.UserGroupDelete(_usergroup);				
				if(_eventdelete != null) _eventdelete(this,new UserGroupEventArgs(_usergroup));
			}
			catch(Exception ex)
			{
				if(_eventerror != null) _eventerror(this,new ErrorEventArgs(ex));
			}
		}
		#endregion


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			
			
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the click handlers are attached before the base
			// Init processing.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
