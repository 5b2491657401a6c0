namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// Register.aspx: the sign-up form; the new password goes out by mail (the outbox)
	/// </summary>
	public class Register : SyleLix.WebSite.Classes.BaseWebForm
	{
		protected SyleLix.WebSite.Users.Controls.SignupUser SignupUser1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;
		protected SyleLix.WebSite.Controls.MessageDlg MessageDlg1;

		private void User_Created(object sender, System.EventArgs e)
		{
			this.SignupUser1.Visible = false;
			this.MessageDlg1.Visible = true;
			this.MessageDlg1.Title = "Account Created";
			this.MessageDlg1.Message = "Your account has been created. Your password has been sent to your e-mail address.";
		}

		/// <summary>
		/// The sign-up form stays visible here, so the visitor can correct the input and submit
		/// again.
		/// </summary>
		private void User_Create_Error(System.Exception e)
		{
			this.ErrMsg.Visible = true;
			this.ErrMsg.ErrorMessage = System.Web.HttpUtility.HtmlEncode(e.Message);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.ErrMsg.Visible = false;
			this.SignupUser1.OnUserCreated += new SyleLix.Library.Delegates.EventUserCreated(this.User_Created);
			this.SignupUser1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.User_Create_Error);
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
