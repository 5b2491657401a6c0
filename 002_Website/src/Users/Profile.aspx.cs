namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// Profile.aspx: the profile menu, and the user name and signature forms
	/// </summary>
	public class Profile : SyleLix.WebSite.Classes.BaseUserWebForm
	{
		protected SyleLix.WebSite.Users.Controls.ProfileMenu ProfileMenu1;
		protected SyleLix.WebSite.Users.Controls.ChangeUserName ChangeUserName1;
		protected SyleLix.WebSite.Users.Controls.ChangeSignature ChangeSignature1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;
		protected SyleLix.WebSite.Controls.MessageDlg MessageDlg1;

		/// <summary>
		/// The form that raised the event is hidden, so only the dialog shows.
		/// </summary>
		private void ShowMessage(System.Web.UI.Control Form, string Title, string Message)
		{
			Form.Visible = false;
			this.MessageDlg1.Visible = true;
			this.MessageDlg1.Title = Title;
			this.MessageDlg1.Message = Message;
		}

		/// <summary>
		/// The same pattern applies for failures. The form is hidden and the encoded message is
		/// shown.
		/// </summary>
		private void ShowError(System.Web.UI.Control Form, System.Exception e)
		{
			Form.Visible = false;
			this.ErrMsg.Visible = true;
			this.ErrMsg.ErrorMessage = System.Web.HttpUtility.HtmlEncode(e.Message);
		}

		private void UserName_Changed(object sender, SyleLix.Library.BOL.User user)
		{
			ShowMessage(this.ChangeUserName1, "User Name", "Succesfully changed user name");
		}

		private void UserName_Error(System.Exception e)
		{
			ShowError(this.ChangeUserName1, e);
		}

		private void Signature_Changed(object sender, System.EventArgs e)
		{
			ShowMessage(this.ChangeSignature1, "Signature", "Succesfully updated signature");
		}

		private void Signature_Error(System.Exception e)
		{
			ShowError(this.ChangeSignature1, e);
		}

		/// <summary>
		/// Both dialogs start hidden. Each control's success and error events are attached on every
		/// request, since event subscriptions are not kept between requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.ErrMsg.Visible = false;
			this.MessageDlg1.Visible = false;

			this.ChangeUserName1.OnUserNameChanged += new SyleLix.Library.Delegates.EventUser(this.UserName_Changed);
			this.ChangeUserName1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.UserName_Error);
			this.ChangeSignature1.OnSignatureChanged += new SyleLix.Library.Delegates.EventSignatureChanged(this.Signature_Changed);
			this.ChangeSignature1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.Signature_Error);
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
