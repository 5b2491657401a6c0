/*
 * Fills a read-only table with a user's profile as soon as the host sets UserID. The setter
 * fetches the user through the session, and LoadUserDetails writes each cell. Any exception from
 * the lookup or the display code is passed to OnUpdateError, and any cells not yet written keep
 * what they had.
 */
namespace SyleLix.WebSite.Users.Controls 
{
	public class ViewUserProfile : SyleLix.WebSite.Classes.BaseControlClass
	{
		long _userid;

		protected System.Web.UI.HtmlControls.HtmlTableCell tdEMail;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdUserName;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdRealName;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdLocation;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHomePage;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdDateRegistered;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdActive;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdTopics;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdPosts;

		private SyleLix.Library.Delegates.EventFailed evOnUpdateError;
		public event SyleLix.Library.Delegates.EventFailed OnUpdateError 
		{
			add { evOnUpdateError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Combine(evOnUpdateError, value); }
			remove { evOnUpdateError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Remove(evOnUpdateError, value); }
		}

		public long UserID 
		{
			get { return _userid; }
			// Setting the ID is what triggers loading. The value is stored before the lookup, so
			// it is kept even if loading fails.
			set 
			{
				try 
				{
					_userid = value;
					SyleLix.Library.BOL.UserSession session = this.GetSession();
					SyleLix.Library.BOL.User user = session.GetUserDetails(_userid);
					this.LoadUserDetails(user);
				} 
				catch(System.Exception ex) 
				{
					if (evOnUpdateError != null)
						evOnUpdateError(ex);
				}
			}
		}
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private void LoadUserDetails(SyleLix.Library.BOL.User user) 
		{
			if (user == null) throw new SyleLix.Library.Exceptions.UserException("Invalid User Object");

			// An empty address shows "Unknown". Otherwise non-administrators see only the part
			// before the "@" when HideEmailAddresses is set, and everyone else gets a mailto link.
			if (user.EMail.Length == 0)
				tdEMail.InnerText = "Unknown";
			else 
			{
				// if is an administrator, show the e-mail address
				// if not an administrator, AND the option to hide the address is set, show only the part before the @
				if ( ((GetSession().UserDetails.IsAdministrator() == false) && 
					SyleLix.WebSite.Global.HideEmailAddresses))
				{
					string tmpEmail = user.EMail;
					// For "name@host" this gives "name...". An address with no "@" makes IndexOf
					// return -1, so Substring throws and the error reaches OnUpdateError.
					tmpEmail = tmpEmail.Substring(0, tmpEmail.IndexOf("@"));
					tmpEmail += "...";
					tdEMail.InnerText = tmpEmail;
				}
				else
				{
					// The encoded address fills both the href and the link text.
					tdEMail.InnerHtml = string.Format("<a href=\"mailto:{0}\">{0}</a>", System.Web.HttpUtility.HtmlEncode(user.EMail));
				}
			}

			// InnerText HTML-encodes these values, so user-entered text is shown literally.
			tdUserName.InnerText = user.UserName;
			tdRealName.InnerText = user.Name;
			tdLocation.InnerText = (user.Location.Length == 0) ? "Unknown" : user.Location;
			
			// Only URLs that pass IsWebAddress become links, and other non-empty values are shown
			// as plain text.
			if (user.URL.Length == 0 )
				tdHomePage.InnerText = "Not Set";
			else if (!SyleLix.Library.Utilities.Utils.IsWebAddress(user.URL))
				tdHomePage.InnerText = user.URL;
			else
				tdHomePage.InnerHtml = string.Format("<a href=\"{0}\" target=_blank>{0}</a>", System.Web.HttpUtility.HtmlEncode(user.URL));
			
			tdDateRegistered.InnerText = user.Registered.ToString();
			tdActive.InnerText = (user.Active) ? "Yes" : "No";
			tdPosts.InnerText = user.PostCount.ToString();
			tdTopics.InnerText = user.TopicCount.ToString();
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
