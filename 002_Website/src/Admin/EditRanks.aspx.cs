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
	using SyleLix.WebSite.Controls;

	/// <summary>
	/// Summary description for EditRanks.
	/// </summary>
	public class EditRanks : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected ListRanks List1;
		protected SyleLix.WebSite.Admin.Controls.CreateRank Create1;
		protected Error Error1;
		/// <summary>
		/// A newly created rank only needs the list refreshed, and the user stays on this page.
		/// </summary>
		private void Create_Rank(object sender, RanksEventArgs e)
			=> List1.Refresh();

		/// <summary>
		/// Editing moves to the single-rank page, keyed by the rank's ID.
		/// </summary>
		private void Edit_Rank(object sender, RanksEventArgs e)
			=> DoRedirect(string.Format("/Admin/EditRank.aspx?ID={0}",e.Rank.ID));

		private void Failed_Create(Exception e)
		{
			Error1.Visible = true;
			Error1.ErrorMessage = e.Message;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Hidden on each load so an earlier error does not stay visible; only Failed_Create
			// shows it again.
			Error1.Visible = false;
			Create1.OnCreateRank += new EventRank(Create_Rank);
			Create1.OnUpdateError += new EventFailed(Failed_Create);
			List1.OnEditRank += new EventRank(Edit_Rank);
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
