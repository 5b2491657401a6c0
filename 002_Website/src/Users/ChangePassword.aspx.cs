namespace SyleLix.WebSite.Users 
{
	public class ChangePassword : SyleLix.WebSite.Classes.BaseUserWebForm
	{
		protected SyleLix.WebSite.Controls.ChangePassword ChangePassword1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;

		/// <summary>
		/// A successful change always leaves this page for the profile page.
		/// </summary>
		private void Password_Changed(object sender, System.EventArgs e) 
		{
			DoRedirect("/Users/Profile.aspx");
		}

		private void Password_Change_Failed(System.Exception E)
		{
			ErrMsg.Visible = true;
			ErrMsg.ErrorMessage = E.Message;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Hidden on every request; only a failure reported by the control during this request
			// shows it.
			ErrMsg.Visible = false;

			// Page objects are rebuilt on each request, so these handlers must be attached on
			// every load, postbacks included.
			ChangePassword1.OnPasswordChanged += new SyleLix.Library.Delegates.EventPasswordChanged(this.Password_Changed);
			ChangePassword1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.Password_Change_Failed);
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
