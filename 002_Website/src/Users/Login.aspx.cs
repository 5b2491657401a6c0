namespace SyleLix.WebSite.Users 
{
	
	/// <summary>
	/// Summary description for Login.
	/// </summary>
	public class Login : SyleLix.WebSite.Classes.BaseWebForm
	{
		public SyleLix.WebSite.Controls.Error ErrMsg;
		public SyleLix.WebSite.Controls.Login Logindlg1;

		// gets called when an unsuccessful login is attempted 
		private void LoginFailed(System.Exception E)
		{
			// The exception's own message is not shown; every failure gets this same text.
			this.ErrMsg.ErrorMessage = "Login Failed.  Please verify your username and password and try again.";
			this.ErrMsg.Visible = true;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Attached before the login check, so it is in place on every request even when the
			// dialog is hidden.
			this.Logindlg1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.LoginFailed);

			SyleLix.Library.BOL.UserSession session = GetSession();
		
			// A logged-in user sees only this message; the login dialog is hidden.
			if (session.IsLoggedIn == true) 
			{
				this.ErrMsg.ErrorMessage = "You are already logged in!";
				this.Logindlg1.Visible = false;
				this.ErrMsg.Visible = true;
			} 
		
			else 
			{
				this.Logindlg1.Visible = true;
				this.ErrMsg.Visible = false;
			}
		}
	
		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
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
