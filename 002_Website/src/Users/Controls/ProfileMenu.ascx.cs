using System;

namespace SyleLix.WebSite.Users.Controls
{
	public class ProfileMenu : SyleLix.WebSite.Classes.BaseUserControlClass	{
		protected System.Web.UI.HtmlControls.HtmlTableCell mnuPosts;
		protected System.Web.UI.HtmlControls.HtmlTableCell TD1;

		private void Page_Load(object sender, System.EventArgs e) {
			// Set on every request, postback included, so the posts menu cell is hidden each time
			// the control loads.
			mnuPosts.Visible = false;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)	{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
