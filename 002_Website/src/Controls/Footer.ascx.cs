namespace SyleLix.WebSite.Controls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library;
	using SyleLix.Library.Utilities;
	using SyleLix.WebSite.Classes;

	/// <summary>
	///		Summary description for Footer.
	/// </summary>
	public class Footer : BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterLeft;
		protected System.Web.UI.HtmlControls.HtmlTable tblFooter;
		protected System.Web.UI.WebControls.HyperLink lnkPoweredBy;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterRight;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The link text and its address both come from Utils.
			lnkPoweredBy.Text = Utils.PoweredBy;
			lnkPoweredBy.NavigateUrl = Utils.PoweredByURL;
			// Shows the board version from Global and the database version from Utils, separated
			// by a line break, written into the cell as HTML.
			tdFooterLeft.InnerHtml = string.Format("dnfBB: {0}<br>Database Version: {1}", Global.BoardVersion, Utils.DatabaseVersion);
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
