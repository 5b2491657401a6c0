/*
 * Collects an e-mail address and asks UserSession to send a password reminder for the current
 * board. On success it swaps the input cells and button for the confirmation cell. Any failure is
 * handed to OnUpdateError subscribers.
 */
using System;

using SyleLix.Library;
using SyleLix.Library.BOL;


namespace SyleLix.WebSite.Controls
{
	public class ForgottenPassword : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.WebControls.Button btnSendReminder;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdReminderSent;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdEmail;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdEMailInput;
		protected System.Web.UI.HtmlControls.HtmlInputText edtEMail;

		public event Library.Delegates.EventFailed OnUpdateError;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Hidden on every load, so the confirmation appears only in the response to a
			// successful click, which turns it back on later in the same request.
			tdReminderSent.Visible = false;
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
			this.btnSendReminder.Click += new System.EventHandler(this.btnSendReminder_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Handling OnUpdateError
		#endregion
		private void btnSendReminder_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only an exactly empty value is rejected; whitespace passes through to the
				// reminder call.
				if (this.edtEMail.Value == string.Empty)
					throw new Exception("EMail address can not be blank");
				UserSession.SendPasswordReminder(Global.BoardID, this.edtEMail.Value);
				this.tdEmail.Visible = false;
				this.tdEMailInput.Visible = false;
				this.btnSendReminder.Visible = false;
				this.tdReminderSent.Visible = true;
			}
			catch (Exception ex)
			{
				OnUpdateError?.Invoke(ex);
			}
		}
	}
}
