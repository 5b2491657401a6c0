/*
 * Lets a logged-in user set a new password. The click handler first checks that the new password
 * is not blank and matches its confirmation. It then changes the password through the session's
 * user details and refreshes the username and session cookies for Global.LoginDays days. Finally
 * it raises OnPasswordChanged.
 */
namespace SyleLix.WebSite.Controls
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
	///		Summary description for ChangePassword.
	/// </summary>
	public class ChangePassword : BaseUserControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td2;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td4;
		protected System.Web.UI.HtmlControls.HtmlInputText edtConfirmNewPassword;
		protected System.Web.UI.HtmlControls.HtmlInputText edtNewPassword;
		protected System.Web.UI.WebControls.Button btnChangePassword;

		#region Events
		/// <summary>
		/// Raised only after the password change and the cookie refresh have both completed.
		/// </summary>
		public event EventPasswordChanged OnPasswordChanged;
		public event EventFailed OnUpdateError;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Every failure, including the two checks here, goes to OnUpdateError; if nothing is
		/// subscribed, the error is dropped. The cookies are written only after ChangePassword
		/// returns, so a failed change leaves them untouched.
		/// </summary>
		private void btnChangePassword_Click(object sender, System.EventArgs e)
		{
			try
			{
				UserSession sess = GetSession();
				if(edtNewPassword.Value == "")
					throw new Exception("Password can not be blank");
				if(edtNewPassword.Value != edtConfirmNewPassword.Value)
					throw new Exception("Confimation password must match new Password");
				sess.UserDetails.ChangePassword(edtNewPassword.Value, edtConfirmNewPassword.Value);
				CookieCreate(Global.CookieUsername,sess.UserDetails.UserName,DateTime.Now.AddDays(Global.LoginDays));
				CookieCreate(Global.CookiePassword,sess.SessionID,DateTime.Now.AddDays(Global.LoginDays));
				if (OnPasswordChanged != null)
					OnPasswordChanged(this, new EventArgs());
			}
			catch(Exception ex)
			{
				if (OnUpdateError != null)
					OnUpdateError(ex);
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
