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

	/// <summary>
	/// Summary description for EditRank.
	/// </summary>
	public class EditRank : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Admin.Controls.EditRank EditRank1;
		/// <summary>
		/// An update keeps the user on this page.
		/// </summary>
		private void Update_Rank(object sender, RanksEventArgs e)
		{
		}

		/// <summary>
		/// After a delete the rank no longer exists, so the user goes back to the rank list.
		/// </summary>
		private void Delete_Rank(object sender, RanksEventArgs e)
			=> DoRedirect("/Admin/EditRanks.aspx");

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utils u = new Utils();
			// ID falls back to 0 when missing or not numeric, and a rank not found in
			// AdminClass.Ranks sends the user to NoPermission.
			long RankID = u.StrToIntDef(GetFormValue("ID","0"),0);
			Rank rnk = AdminClass.Ranks.IndexOf(RankID);
			if (rnk == null)
				DoRedirect("/Admin/NoPermission.aspx");
			
			EditRank1.OnUpdateRank += new EventRank(Update_Rank);
			EditRank1.OnDeleteRank += new EventRank(Delete_Rank);
			EditRank1.Rank = rnk;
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
