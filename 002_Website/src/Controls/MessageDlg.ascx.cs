using System;

namespace SyleLix.WebSite.Controls
{
	public class MessageDlg : System.Web.UI.UserControl
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdMsg;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdTitle;

		/// <summary>
		/// Both properties go through InnerText, so assigned text is HTML-encoded when rendered and
		/// any markup in it shows literally.
		/// </summary>
		public string Title
		{
			get { return this.tdTitle.InnerText; }
			set { this.tdTitle.InnerText = value; }
		}
		public string Message
		{
			get { return this.tdMsg.InnerText; }
			set { this.tdMsg.InnerText = value; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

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
