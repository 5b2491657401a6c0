namespace SyleLix.WebSite.Users 
{
	public class Display : SyleLix.WebSite.Classes.BaseUserWebForm
	{
		protected SyleLix.WebSite.Users.Controls.DisplayOptions DisplayOptions1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;
		protected SyleLix.WebSite.Controls.MessageDlg MessageDlg1;

		/// <summary>
		/// On success the options form is replaced by a confirmation message.
		/// </summary>
		private void User_Options_Changed(object sender, SyleLix.Library.BOL.User user) 
		{
			this.DisplayOptions1.Visible = false;
			this.MessageDlg1.Visible = true;
			this.MessageDlg1.Title = "Display Options";
			this.MessageDlg1.Message = "Succesfully updated display options";
		}

		private void User_Options_Error(System.Exception e) 
		{
			this.ErrMsg.Visible = true;
			this.ErrMsg.ErrorMessage = e.Message;
			// The form is hidden on failure as well, leaving only the error.
			this.DisplayOptions1.Visible = false;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both are hidden on every load and shown only by the handlers below.
			this.ErrMsg.Visible = false;
			this.MessageDlg1.Visible = false;

			// Attached on every load because the page object is rebuilt each request.
			this.DisplayOptions1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.User_Options_Error);
			this.DisplayOptions1.OnUserDisplayOptionsChanged += new SyleLix.Library.Delegates.EventUser(this.User_Options_Changed);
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
