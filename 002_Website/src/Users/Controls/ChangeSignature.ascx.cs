/*
 * A profile control that edits the signature text and the flag for showing it. On the first load
 * it fills both fields from the session user. On the update click it validates them, saves them
 * through the user object and tells subscribers. Subscribers attach through public add/remove
 * accessors that combine delegates into private event fields.
 */
using System;
using SyleLix.Library.Delegates;

namespace SyleLix.WebSite.Users.Controls
{
	public class ChangeSignature : SyleLix.WebSite.Classes.BaseUserControlClass	{
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td2;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td4;
		protected System.Web.UI.WebControls.Button btnUpdateSinature;
		protected System.Web.UI.HtmlControls.HtmlTextArea txtSignature;
		protected System.Web.UI.WebControls.CheckBox cbShowSignature;

		private event EventSignatureChanged SignatureChanged;
		public event EventSignatureChanged OnSignatureChanged	{
			add	{ SignatureChanged = (EventSignatureChanged)Delegate.Combine(SignatureChanged, value); }
			remove	{ SignatureChanged = (EventSignatureChanged)Delegate.Remove(SignatureChanged, value); }
		}

		private event EventFailed Failed;
		public event EventFailed OnUpdateError	{
			add	{ Failed = (EventFailed)Delegate.Combine(Failed, value); }
			remove	{ Failed = (EventFailed)Delegate.Remove(Failed, value); }
		}

		private void Page_Load(object sender, System.EventArgs e) {
			// Fields are filled only on the first request, so a postback keeps what the user
			// typed.
			if (!IsPostBack) {
				cbShowSignature.Checked = GetSession().UserDetails.ShowSignature;
				txtSignature.Value = GetSession().UserDetails.Signature;
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)	{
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
		private void InitializeComponent() {
			this.btnUpdateSinature.Click += new System.EventHandler(this.btnUpdateSinature_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnUpdateSinature_Click(object sender, System.EventArgs e) {
			try {
				// A blank signature is rejected only when it is set to show. Hiding it with empty
				// text is accepted.
				if (cbShowSignature.Checked && txtSignature.Value == "")
					throw new Exception("Invalid signature, can not be blank");
				// update the current profile
				GetSession().UserDetails.UpdateSignature(cbShowSignature.Checked, txtSignature.Value);
				// raise the event if other controls are subscribed
				if (SignatureChanged != null)
					SignatureChanged(this, new EventArgs());
			}
			catch(Exception ex) {
				// Every exception, whether from validation or the update, goes to OnUpdateError
				// subscribers. With none attached it is silently dropped, and OnSignatureChanged
				// is not raised.
				if (Failed != null)
					Failed(ex);
			}
		}
	}
}
