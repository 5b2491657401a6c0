/*
 * Signs a user in from a username and password form. On success the UserSession is kept in the
 * ASP.NET session, two cookies are written and the browser is sent to the index page. Any failure
 * goes to OnUpdateError subscribers.
 */
using System;
using SyleLix.Library;
using SyleLix.Library.Enums;
using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Controls
{
	public class Login : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlInputText edtPassword;
		protected System.Web.UI.WebControls.Button btnLogin;
		protected System.Web.UI.WebControls.HyperLink ForgotPassword;
		protected System.Web.UI.HtmlControls.HtmlTableCell TD1;
		protected System.Web.UI.WebControls.HyperLink NotRegistered;
		protected System.Web.UI.HtmlControls.HtmlInputText edtUserName;

        public event Library.Delegates.EventFailed OnUpdateError;

		private void Page_Load(object sender, System.EventArgs e)
		{
			ForgotPassword.NavigateUrl = Global.URL + "/Users/ForgotPassword.aspx";
		}
        #region Handling OnUpdateError
        #endregion
        private void btnLogin_Click(object sender, System.EventArgs e)
		{
			try
			{
				// If either field is empty, login stops before UserSession.Login is called, and
				// the thrown message reaches subscribers through the catch below.
				if (edtUserName.Value == String.Empty || edtPassword.Value == String.Empty)
					throw new System.Exception("Username and password can not be blank.");
				UserSession session = UserSession.Login(Global.BoardID, edtUserName.Value, edtPassword.Value,
					Global.LoginDays, Global.InternalCache, this.Request.UserHostAddress);
				Session["DNFBB_USERSESSION"] = session;
				CookieCreate(Global.CookieUsername, this.edtUserName.Value, System.DateTime.Now.AddDays(Global.LoginDays));
				// The password cookie holds the session's SessionID, not the typed password. Both
				// cookies expire LoginDays from now, the same length passed to Login.
				CookieCreate(Global.CookiePassword, session.SessionID, System.DateTime.Now.AddDays(Global.LoginDays));
				DoRedirect("/Index.aspx");
			}
			catch(System.Exception ex)
			{
                // With no subscriber the exception is dropped and the page simply renders again.
                OnUpdateError?.Invoke(ex);
			}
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
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
