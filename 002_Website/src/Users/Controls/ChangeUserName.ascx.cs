/*
 * A profile control that shows the current user name and, on click, writes the new name to the
 * session user, refreshes the user name cookie and raises OnUserNameChanged with the updated user.
 * Any exception goes to OnUpdateError subscribers instead.
 */
using System;
using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;

namespace SyleLix.WebSite.Users.Controls
{
	public class ChangeUserName : SyleLix.WebSite.Classes.BaseUserControlClass	{
		protected System.Web.UI.WebControls.Button btnChangeUserName;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.HtmlControls.HtmlInputText txtUserName;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td4;

		private event EventUser UserNameChanged;
		public event EventUser OnUserNameChanged	{
			add	{ UserNameChanged = (EventUser)Delegate.Combine(UserNameChanged, value); }
			remove	{ UserNameChanged = (EventUser)Delegate.Remove(UserNameChanged, value); }
		}

		private event EventFailed Failed;
		public event EventFailed OnUpdateError	{
			add	{ Failed = (EventFailed)Delegate.Combine(Failed, value); }
			remove	{ Failed = (EventFailed)Delegate.Remove(Failed, value); }
		}

		private void Page_Load(object sender, System.EventArgs e) {
			if (!IsPostBack) 
				txtUserName.Value = GetSession().UserDetails.UserName;
		}

		private void btnChangeUserName_Click(object sender, System.EventArgs e) {
			try {
				// The value is assigned through the property setter. If the setter throws, the
				// cookie below is not rewritten and the change event is not raised.
				GetSession().UserDetails.UserName = txtUserName.Value;
				// The cookie expiry starts again from now, lasting Global.LoginDays days.
				CookieCreate(Global.CookieUsername, txtUserName.Value, DateTime.Now.AddDays(Global.LoginDays));
				// raise the event if other controls are subscribed
				if (UserNameChanged != null)
					UserNameChanged(this, GetSession().UserDetails);
			}
			catch(Exception ex) {
				// With no subscribers attached, the error is not reported anywhere.
				if (Failed != null)
					Failed(ex);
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
			this.btnChangeUserName.Click += new System.EventHandler(this.btnChangeUserName_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
