namespace SyleLix.WebSite.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Delegates;
	using SyleLix.Library.Utilities;
	using SyleLix.WebSite.Classes;
	using SyleLix.WebSite.Admin.Controls;
	/// <summary>
	/// Summary description for EditUserGroup.
	/// </summary>
	public class EditUserGroup : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Admin.Controls.EditUserGroup EditUserGroup1;
		protected EditUserGroupPermissions EditUserGroupPerms1;

		/// <summary>
		/// An update keeps the user on this page.
		/// </summary>
		private void Edit_Group(object sender, UserGroupEventArgs e)
		{
		}

		/// <summary>
		/// A deleted group cannot be shown again, so the user goes back to the group list.
		/// </summary>
		private void Delete_Group(object sender, UserGroupEventArgs e)
			=> DoRedirect("/Admin/EditUserGroups.aspx");

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utils u = new Utils();
			// ID is read with no explicit default and becomes 0 when not numeric, and a group not
			// found in AdminClass.UserGroups sends the user to NoPermission.
			long UserGroupID = u.StrToIntDef(GetFormValue("ID"),0);
			UserGroup ug = AdminClass.UserGroups.IndexOf(UserGroupID);
			if (ug == null)
				DoRedirect("/Admin/NoPermission.aspx");
			// The same group object is given to both the details control and the permissions
			// control.
			EditUserGroup1.UserGroup = ug;
			EditUserGroup1.OnUpdate += new EventUserGroup(Edit_Group);
			EditUserGroup1.OnDelete += new EventUserGroup(Delete_Group);
			EditUserGroupPerms1.UserGroup = ug;
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
