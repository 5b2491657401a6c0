/*
 * Lists user groups and offers a form to create one. Page_Load subscribes to both controls, so
 * choosing or creating a group opens that group's edit page. Creation errors appear in the error
 * control, which starts hidden on each load.
 */
namespace SyleLix.WebSite.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Delegates;
	using SyleLix.WebSite.Classes;
	using SyleLix.WebSite.Admin.Controls;
	using SyleLix.WebSite.Controls;

	/// <summary>
	/// Summary description for UserGroups.
	/// </summary>
	public class UserGroups : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected UserGroupList UserGrpList1;
		protected CreateUserGroup CreateUserGrp1;
		protected Error Error1;

		private void UserGroup_Edit(object sender, UserGroupEventArgs e)
		{
			if (e != null)
				DoRedirect(string.Format("/Admin/EditUserGroup.aspx?ID={0}",e.Usergroup.ID));
		}

		private void UserGroup_Create(object sender, UserGroupEventArgs e)
		{
			// The page moves on only when a created group was supplied. The list is reloaded first
			// so that it includes the new group.
			if (e.Usergroup != null)
			{
				UserGrpList1.ForceReload();
				DoRedirect(string.Format("/Admin/EditUserGroup.aspx?ID={0}",e.Usergroup.ID));
			}
		}

		protected void UserGroup_Failed(Exception e)
		{
			Error1.Visible = true;
			// Errors that mention the Name parameter become a fixed message about the empty name;
			// all others are shown as raised.
			if (e.Message.IndexOf("Parameter name: Name") > -1)
				Error1.ErrorMessage = "Usergroup Name Cannot Be Empty";
			else
				Error1.ErrorMessage = e.Message;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			Error1.Visible = false;
			UserGrpList1.OnEditUserGroup += new EventUserGroup(UserGroup_Edit);
			CreateUserGrp1.OnCreateUserGroup += new EventUserGroup(UserGroup_Create);
			CreateUserGrp1.OnUpdateError += new EventFailed(UserGroup_Failed);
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
