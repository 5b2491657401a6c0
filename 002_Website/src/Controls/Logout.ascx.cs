using System;
using SyleLix.Library;
using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Controls
{
	public class Logout : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.WebControls.Button btnLogout;
		protected System.Web.UI.WebControls.Button btnCancel;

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Returns to the application root without touching the session or cookies.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(this.Request.ApplicationPath);
		}

		/// <summary>
		/// The session is ended first. Then the stored session object and both login cookies are
		/// cleared, so neither can restore the login after the redirect.
		/// </summary>
		private void btnLogout_Click(object sender, System.EventArgs e)
		{
			UserSession session = GetSession();
			session.Logout();
			Global.HasLoggedOut();
			this.Session["DNFBB_USERSESSION"] = null;
			CookieDelete(Global.CookieUsername);
			CookieDelete(Global.CookiePassword);
			DoRedirect("/Index.aspx");
		}
		#endregion
	}
}
