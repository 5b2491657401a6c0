/*
 * A profile control for general user details: e-mail, real name, date of birth, home page, avatar,
 * location and the hidden-online flag. On the first load it copies them from the session user into
 * the form. On click it reads them back, converts the date and saves them all in one
 * UpdateGeneralOptions call. It then raises OnUserGeneralOptionsChanged, or passes any exception
 * to OnUpdateError.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Delegates;

namespace SyleLix.WebSite.Users.Controls
{
	public class GeneralSettings : SyleLix.WebSite.Classes.BaseUserControlClass	{
		protected System.Web.UI.HtmlControls.HtmlInputText txtEMail;
		protected System.Web.UI.HtmlControls.HtmlInputText txtRealName;
		protected System.Web.UI.HtmlControls.HtmlInputText txtDateOfBirth;
		protected System.Web.UI.HtmlControls.HtmlInputText txtHomePage;
		protected System.Web.UI.HtmlControls.HtmlInputText txtLocation;
		protected System.Web.UI.WebControls.CheckBox cbHideOnlineStatus;
		protected System.Web.UI.HtmlControls.HtmlInputText txtAvatar;
		protected System.Web.UI.WebControls.Button btnUpdateGeneralOptions;

		private event EventUser UserGeneralOptionsChanged;
		public event EventUser OnUserGeneralOptionsChanged	{
			add	{ UserGeneralOptionsChanged = (EventUser)Delegate.Combine(UserGeneralOptionsChanged, value); }
			remove	{ UserGeneralOptionsChanged = (EventUser)Delegate.Remove(UserGeneralOptionsChanged, value); }
		}

		private event EventFailed Failed;
		public event EventFailed OnUpdateError	{
			add	{ Failed = (EventFailed)Delegate.Combine(Failed, value); }
			remove	{ Failed = (EventFailed)Delegate.Remove(Failed, value); }
		}

		private void LoadUserInfo() {
			// load user gemeral info
			SyleLix.Library.BOL.User profile = GetSession().UserDetails;
			txtEMail.Value = profile.EMail;
			txtRealName.Value = profile.Name;
			txtHomePage.Value = profile.URL;
			txtAvatar.Value = profile.Avatar;
			txtLocation.Value = profile.Location;
			cbHideOnlineStatus.Checked = profile.HideOnlineStatus;
			// Year 1 is the placeholder the update writes for an empty date, so it is shown as a
			// blank field rather than 01/01/0001.
			if(profile.DOB.Year == 1)
				txtDateOfBirth.Value = "";
			else
				txtDateOfBirth.Value = profile.DOB.ToString("d", new CultureInfo("en-GB", true)); // as the update reads it
		}

		private void Page_Load(object sender, System.EventArgs e) {
			// Loading only on the first request stops postbacks from overwriting the user's edits
			// before the click handler reads them.
			if (!IsPostBack) 
				LoadUserInfo();
		}

		private void btnUpdateGeneralOptions_Click(object sender, System.EventArgs e) {
			try {
				// update the current profile
				SyleLix.Library.BOL.User profile = GetSession().UserDetails;

				DateTime dob;
				// An empty field stores the 1 January 0001 placeholder, which LoadUserInfo shows
				// as blank again.
				if (txtDateOfBirth.Value.Length == 0) 
					dob = new System.DateTime(1, 1, 1, 0, 0, 0);
				else {
					IFormatProvider culture = new System.Globalization.CultureInfo("en-GB", true);
					// en-GB reads day before month, so "03/04/1990" becomes 3 April 1990. Text
					// that cannot be parsed throws, skips the update and reaches OnUpdateError.
					dob = System.Convert.ToDateTime(txtDateOfBirth.Value, culture);
				}
				profile.UpdateGeneralOptions(txtEMail.Value, txtRealName.Value, dob, txtHomePage.Value,
					txtAvatar.Value, txtLocation.Value, cbHideOnlineStatus.Checked);
				// raise the event if other controls are subscribed
				if (UserGeneralOptionsChanged != null)
					UserGeneralOptionsChanged(this, profile);
			}
			catch(Exception ex) {
				// Subscribers receive the exception itself. With none attached, the failed update
				// passes without notice.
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
			this.btnUpdateGeneralOptions.Click += new System.EventHandler(this.btnUpdateGeneralOptions_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
