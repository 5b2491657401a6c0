namespace SyleLix.WebSite.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library.Delegates;
	using SyleLix.WebSite.Classes;

	/// <summary>
	/// Summary description for WebForm1.
	/// </summary>
	public class WebForm1 : BaseAdminWebForm
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected Controls.EditFeeds feeds1;

		/// <summary>
		/// Reloads the board settings through Global whenever the feeds control raises AfterUpdate.
		/// </summary>
		private void Update_Settings(object sender, System.EventArgs e)
			=> Global.LoadBoardSettings();

		/// <summary>
		/// Attached on every load, because event subscriptions do not survive from one request to
		/// the next.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
			=> feeds1.AfterUpdate += new System.EventHandler(Update_Settings);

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
