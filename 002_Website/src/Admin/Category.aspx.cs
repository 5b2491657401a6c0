/*
 * Shows one category's admin page. The ID query value picks a category from the admin's category
 * list, and that category is handed to both the forum list and the forum-creation control.
 * Page_Load wires both controls' events to this page, so editing or creating a forum redirects to
 * the forum editor with the category and forum IDs. Creation failures are shown in the error
 * control, which is hidden again at the start of each load.
 */
namespace SyleLix.WebSite.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Delegates;
	using SyleLix.Library.Utilities;
	using SyleLix.WebSite.Classes;
	using SyleLix.WebSite.Admin.Controls;
	using SyleLix.WebSite.Controls;

	/// <summary>
	/// Summary description for Category.
	/// </summary>
	public class Category : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected EditCategory EditCat1;
		protected ForumList Forums1;
		protected CreateForum CreateForum1;
		/// <summary>
		/// Set in Page_Load and read later by the forum event handlers, which run after Load in the
		/// page cycle, to supply the redirect's CategoryID.
		/// </summary>
		private SyleLix.Library.BOL.Category _category;
		protected Error Error1;

		private void Edit_Forum(object sender, ForumEventArgs e)
		{
			if (e != null)
				DoRedirect(string.Format("/Admin/EditForum.aspx?CategoryID={0}&ID={1}", _category.ID, e.Forum.ID));
		}

		private void After_CreateForum(object sender, ForumEventArgs e)
			=> DoRedirect(string.Format("/Admin/EditForum.aspx?CategoryID={0}&ID={1}", _category.ID, e.Forum.ID));

		protected void Failed_Create(Exception e)
		{
			Error1.Visible = true;
			// A failure whose message names the Name parameter is shown as a fixed empty-name
			// message; any other failure shows its own message text.
			if (e.Message.IndexOf("Parameter name: Name") > -1)
				Error1.ErrorMessage = "Forum Name Cannot Be Empty";
			else
				Error1.ErrorMessage = e.Message;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			Error1.Visible = false;
			Forums1.OnEditForum += new EventForum(Edit_Forum);

			Utils u = new Utils();
			// A missing or unparsable ID gives -1, which is then passed to the category lookup
			// like any other number.
			long CategoryID = u.StrToIntDef(GetFormValue("ID"),-1);
			
			_category = AdminClass.AdminCategories.IndexOf(CategoryID);
			if (_category == null)
				DoRedirect("/Admin/NoPermission.aspx");
			Forums1.Category = _category;
			CreateForum1.Category = _category;

			CreateForum1.AfterCreateForum += new EventForum(After_CreateForum);
			CreateForum1.OnUpdateError += new EventFailed(Failed_Create);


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
