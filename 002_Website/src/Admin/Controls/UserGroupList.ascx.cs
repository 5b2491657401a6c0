namespace SyleLix.WebSite.Admin.Controls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.WebSite.Classes;

	using SyleLix.Library.BOL;
	using SyleLix.Library.Utilities;
	using SyleLix.Library.Delegates;



	/// <summary>
	/// Grid of user groups that raises OnEditUserGroup for a row's EDIT command.
	/// </summary>
	public class UserGroupList : BaseAdminControlClass
	{
	
		protected System.Web.UI.WebControls.DataGrid grdUserGroups;
		#region events
		private event EventUserGroup _eventeditusergroup;
		public event EventUserGroup OnEditUserGroup {add {_eventeditusergroup += value;} remove {_eventeditusergroup -= value;}}
		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
			this.grdUserGroups.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdUserGroups_ItemCommand);
			this.grdUserGroups.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.grdUserGroups_PageIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)LoadUserGroups();
		}

		#region grid events
		private void grdUserGroups_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// get current user group id
			Utils u = new Utils();
			// Cell 0 holds the group id; -1 is passed as the default.
			long id = u.StrToIntDef(e.Item.Cells[0].Text,-1);
			
			// get user group from the user groups list
			UserGroup g = AdminClass.UserGroups.IndexOf(id);		

			switch(e.CommandName)
			{
				// Only EDIT is handled, and only when someone is subscribed.
				case("EDIT"):
					// an edit comman, let any listeners know
					if(_eventeditusergroup != null) _eventeditusergroup(this,new UserGroupEventArgs(g));
					break;
			}
		}

		private void LoadUserGroups()
		{
			// Refreshed before binding, so the grid and the IndexOf lookup in ItemCommand work
			// from the same list.
			AdminClass.UserGroupRefresh();

			// load data
			grdUserGroups.DataSource = AdminClass.UserGroups;
			grdUserGroups.DataBind();

		}
		
		private void grdUserGroups_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new page index must be set before rebinding, or the grid shows the old page.
			grdUserGroups.CurrentPageIndex = e.NewPageIndex;
			LoadUserGroups();
		}

		#endregion

	

		protected void UserGroupList_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{
			try
			{
				//depends on the type of item which is created
				if (e.Item.ItemType == ListItemType.Item ||e.Item.ItemType == ListItemType.AlternatingItem)
				{
					// Here the button sits in the fifth cell, not the fourth as in the ranks grid.
					Button btnSelect = (Button)e.Item.Cells[4].Controls[0];
					btnSelect.CssClass="ButtonControl";
				}
			}
			catch
			{
			}

			if(e.Item.ItemType == ListItemType.Header) e.Item.CssClass = "BoxHeader";
			else e.Item.CssClass = "BoxStandard";
		}

		/// <summary>
		/// Rebinds from a fresh list; call after a group has been changed elsewhere.
		/// </summary>
		public void ForceReload()
		{
			LoadUserGroups();
		}
	}
}
