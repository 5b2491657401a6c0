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
	using SyleLix.WebSite.Admin.Classes;
	using SyleLix.WebSite.Controls;


	/// <summary>
	/// Summary description for Categories.
	/// </summary>
	public class Categories : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Admin.Classes.Categories CategoryList1;
		protected SyleLix.WebSite.Admin.Classes.CreateCategory CreateCat;
		protected Error Error1;

		/// <summary>
		/// Both creating and editing a category lead to the same edit page, keyed by the category's
		/// ID.
		/// </summary>
		protected void Create_Category(object Sender, CategoryEventArgs e) => DoRedirect(string.Format("/Admin/EditCategory.aspx?ID={0}", e.Category.ID));
		protected void Edit_Category(object Sender, CategoryEventArgs e) => DoRedirect(string.Format("/Admin/EditCategory.aspx?ID={0}", e.Category.ID));

		/// <summary>
		/// Shows the error control with the exception message when creating a category fails.
		/// </summary>
		protected void Failed_Create(Exception e)
		{
			Error1.Visible = true;
			Error1.ErrorMessage = e.Message;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Hidden on every load so an error from an earlier request does not stay visible; only
			// Failed_Create turns it back on.
			Error1.Visible = false;
			// Handlers are attached on every load, because event subscriptions are not kept
			// between requests.
			CategoryList1.OnEditCategory += new EventCategory(Edit_Category);
			CreateCat.OnCreateCategory += new EventCategory(Create_Category);
			CreateCat.OnUpdateError += new EventFailed(Failed_Create);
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
