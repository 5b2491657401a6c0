/*
 * Edits one forum chosen by the CategoryID and ID query values, each read with a default of 0. The
 * category is looked up among the admin's categories, and the forum only among that category's
 * forums. The forum is then given to both the edit control and the user-group control. After an
 * update or a delete, the page redirects back to a category editor or to the category list.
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
	using SyleLix.Library.Utilities;
	using SyleLix.WebSite.Classes;
	using SyleLix.WebSite.Admin.Controls;

	public class EditForum : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected Controls.EditForum EditForum1;
		protected EditForumUserGroups ForumUserGrps;
		private Forum _forum;
		/// <summary>
		/// Stored by Page_Load so that Update_Forum and Delete_Forum can choose where to return.
		/// </summary>
		private SyleLix.Library.BOL.Category _category;

		private void Update_Forum(object sender, ForumEventArgs e)
		{
			// If the updated forum still belongs to the category the page was opened with, return
			// to that category's editor; otherwise, for example after the forum was moved to
			// another category, go to the category list.
			if (e.Forum.Category.ID == _category.ID)
				DoRedirect(string.Format("/Admin/EditCategory.aspx?ID={0}", _forum.Category.ID));
			else
				DoRedirect("/Admin/EditCategories.aspx");
		}

		private void Delete_Forum(object sender, ForumEventArgs e)
		{
			if (_category != null)
				DoRedirect(string.Format("/Admin/EditCategory.aspx?ID={0}", _category.ID));
			else
				DoRedirect("/Admin/EditCategories.aspx");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utils u = new Utils();
			long CategoryID = u.StrToIntDef(GetFormValue("CategoryID","0"),0);
			_category = AdminClass.AdminCategories.IndexOf(CategoryID);
			if (_category == null)
				DoRedirect("/Admin/NoPermission.aspx");
			long ForumID = u.StrToIntDef(GetFormValue("ID","0"),0);
			// Because the search is limited to the chosen category's forums, a forum ID paired
			// with a different CategoryID is not found here.
			_forum = AdminClass.ForumsGet(_category).IndexOf(ForumID);
			if (_forum == null)
				DoRedirect("/Admin/NoPermission.aspx");
			ForumUserGrps.Forum = _forum;
			EditForum1.Forum = _forum;
			EditForum1.OnUpdateForum += new EventForum(Update_Forum);
			EditForum1.OnDeleteForum += new EventForum(Delete_Forum);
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
