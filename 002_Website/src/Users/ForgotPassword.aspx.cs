namespace SyleLix.WebSite.Users 
{
	
	public class ForgotPassword : SyleLix.WebSite.Classes.BaseWebForm
	{
		public SyleLix.WebSite.Controls.Error ErrMsg;
		public SyleLix.WebSite.Controls.ForgottenPassword ForgottenPassword1;

		// gets called when the forgotten password request fails
		private void RequestFailed(System.Exception E)
		{
			this.ErrMsg.ErrorMessage = E.Message;
			this.ErrMsg.Visible = true;
		}

		/// <summary>
		/// Control events do not survive between requests, so the handler is attached on every
		/// load. The error box stays hidden unless the request fails.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.ForgottenPassword1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.RequestFailed);
			ErrMsg.Visible = false;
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
