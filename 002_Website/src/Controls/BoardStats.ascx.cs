/*
 * Fills the board statistics footer, but only for viewers whose session grants the view-stats
 * permission. Topic, post and user counts go on the right; the newest user and online counts go on
 * the left; the names of online registered users go below. A session without that permission gets
 * an empty right cell and nothing else is written. Every user name is HTML-encoded before it
 * enters the markup, and becomes a profile link only when the viewer may view user profiles.
 */
namespace SyleLix.WebSite.Controls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Enums;
	using SyleLix.Library.ItemFeeds;
	using SyleLix.Library.Utilities;
	using SyleLix.WebSite.Classes;

	/// <summary>
	///		Summary description for BoardStats.
	/// </summary>
	public class BoardStats : BaseControlClass
	{
		#region Variables and ControlIds
		protected System.Web.UI.HtmlControls.HtmlTable tblFooter;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterLeft;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterRight;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdOnlineUsers;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserSession sess = GetSession();
			if(sess.UserDetails.PermViewStats == PermissionResult.Yes)
			{
				// Computed once and reused for both the newest-user line and every online user
				// name.
				bool CanViewProfiles = (sess.UserDetails.PermViewUserProfiles == PermissionResult.Yes);

				string newestUsername;
				long newestUserID;
				long userCount, topicCount, postCount;
				Statistics st = new Statistics(sess);
				st.BoardStatistics(out newestUsername, out newestUserID, out userCount,out topicCount, out postCount);
				tdFooterRight.InnerHtml = string.Format("Number of Topics: {0}<br>Number of Posts: {1}<BR>Number of Users: {2}",topicCount,postCount,userCount);

				long registeredOnline, guestsOnline, onlineAdmin, onlineModerator, maxOnline; DateTime maxOnlineDate;
				st.OnlineStatistics(out registeredOnline, out guestsOnline, out onlineAdmin, out onlineModerator, out maxOnline, out maxOnlineDate);

				string UserNames;
				if (CanViewProfiles == true)
					UserNames = string.Format("Newest Registered User: <A HREF=\"{0}/Users/ViewProfile.aspx?userid={1}\">{2}</a>",Global.URL, newestUserID, HttpUtility.HtmlEncode(newestUsername));
				else
					UserNames = string.Format("Newest Registered User: {0}", HttpUtility.HtmlEncode(newestUsername));
				
				// UserNames holds the newest-user line at this point; the variable is reused below
				// to build the online list.
				tdFooterLeft.InnerHtml = string.Format("{0}<br>Registered Users Online: {1} (Administrators {2}; Moderators {3})<br>Guests Online: {4}<br>Most users ever online was {5} on {6}",
					UserNames, registeredOnline, onlineAdmin, onlineModerator, guestsOnline, maxOnline, Utils.FormatDate(maxOnlineDate));

				//get user online
				Online online = new Online();
				Feeds f = online.GetUsers(sess);
				// When no users are returned, the online cell is left with whatever markup it
				// already had.
				if (f.Count > 0)
				{
					UserNames = "Registered Users: ";
					// Each name is followed by a space, so the cell holds space-separated names.
					foreach (Feed fd in f)
					{
						if (CanViewProfiles == true)
							UserNames += string.Format("<A HREF=\"Users/ViewProfile.aspx?userid={0}\">{1}</A> ",fd.UserID, HttpUtility.HtmlEncode(fd.UserName));
						else
							UserNames += string.Format("{0} ", HttpUtility.HtmlEncode(fd.UserName));
					}
					tdOnlineUsers.InnerHtml = UserNames;
				}
			}
			else
				tdFooterRight.InnerText = "";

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
