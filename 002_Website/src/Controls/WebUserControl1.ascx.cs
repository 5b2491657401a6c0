using System;
using SyleLix.Library;
using SyleLix.Library.Enums;
using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Controls
{
	/// <summary>
	/// Header and footer control shown on every page. Each load rebuilds the title, the feed icon,
	/// the menu (from the user's permissions), the login footer and the announcement.
	/// </summary>
	public class WebUserControl1 : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdTitle;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterLeft;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterRight;
		protected System.Web.UI.HtmlControls.HtmlTable tblHeader;
		protected System.Web.UI.HtmlControls.HtmlTable tblAnnouncement;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.HtmlControls.HtmlTableCell tblAnnouncementCell;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFeedIcon;
		protected System.Web.UI.HtmlControls.HtmlTable tblAnnounceSpacer;
		#region Private Variables
		private UserSession _session = null;
		#endregion

		#region Private Methods
		private void AddMenuOption(string Title, string URL)
		{
			string NewOption = string.Format("&nbsp;&nbsp;<a href=\"{0}\">{1}</a>&nbsp;&nbsp;",
				Global.URL + URL, Title);
			this.tdMenu.InnerHtml = (this.tdMenu.InnerHtml + NewOption);
		}
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
			this._session = GetSession();
			// clear out the menu options
			this.tdMenu.InnerHtml = "";
			// Set the Title
			this.tdTitle.InnerHtml = Global.Title;
			string FeedIconImgTag, FeedURL;
			// The icon appears only when the board-level feed is switched on and a feed type is
			// set. Otherwise the cell is emptied below.
			if (Global.ShowBoardLevelFeed && Global.GlobalFeedType != FeedType.None)
			{
				string ImageName;
				// NOTE: Feed Icon should always be clickable and should always have the proper Right Click Menu, that is
				// RSS or Atom Feed on the Right Click Menu.
				switch (Global.GlobalFeedType)
				{
					case FeedType.RSS:
						FeedURL = "RSS.aspx";
						ImageName = "feed-icon16x16.png";
						break;
					case FeedType.Atom:
						FeedURL = "Atom.aspx";
						ImageName = "atom-feed-icon16x16.png";
						break;
					default:
						FeedURL = string.Empty;
						ImageName = string.Empty;
						break;
				}

				FeedIconImgTag =
					$"<a href=\"{Global.URL}/ItemFeeds/{FeedURL}\" title=\"Click on this icon to reach the Feed for {Global.Title}\"><img src=\"{Global.URL}/img/{ImageName}\" border=0></a>";
			}
			else
			{
				FeedIconImgTag = string.Empty;
			}
			// Assigned on every load, so switching feeds off clears the icon.
			this.tdFeedIcon.InnerHtml = FeedIconImgTag;
			// add menu options
			if (_session.UserDetails.PermViewCategory == PermissionResult.True)
				AddMenuOption("Index", "/Index.aspx");
			if (_session.UserDetails.PermListUsers == PermissionResult.True)
				AddMenuOption("Users", "/Users/Members.aspx");
			if (_session.UserDetails.PermSearchBoard == PermissionResult.True)
				AddMenuOption("Search", "/Search.aspx");
			// If not logged in, hide a couple of things.
			if (this._session == null || this._session.IsLoggedIn == false)
			{
				this.tdFooterLeft.InnerHtml = "You are not logged in.";
				this.tdFooterRight.InnerText = "";
				AddMenuOption("Register", "/Users/Register.aspx");
				AddMenuOption("Log In", "/Users/Login.aspx");
			}
			else
			{
				UserSession session = GetSession();
				// The user name is HTML-encoded before it goes into the cell. "R" and "r" are both
				// the RFC 1123 date pattern.
				this.tdFooterLeft.InnerHtml = $"Logged in as: <B>{System.Web.HttpUtility.HtmlEncode(session.UserDetails.UserName)}</B><br>Last Logged In: {session.UserDetails.LastVisit.ToString("R")}<br>Current Board Time: {System.DateTime.Now.ToString("r")}";
				this.tdFooterRight.InnerHtml = $"<br><a href=\"{Global.URL}/Search.aspx?type=NewPosts\">View Posts since last visit</a><br><a href=\"{Global.URL}/Index.aspx?Action=MarkAsRead\">Mark all topics as read</a>";
				AddMenuOption("Profile", "/Users/Profile.aspx");
				// The Administration link only appears for administrators, placed between Profile
				// and Logout.
				if (_session.IsAdmin)
					AddMenuOption("Administration", "/Admin/Default.aspx");
				AddMenuOption("Logout", "/Users/Logout.aspx");
			}
			// Runs last, after _session is set, because PreProcessPost is given the session.
			SetAnnouncement();
		}

		/// <summary>
		/// When announcements are on, the table shows on the index page always, and on other pages
		/// only when the announcement is global. The spacer row follows the table's visibility.
		/// </summary>
		private void SetAnnouncement()
		{
			Library.Utilities.Utils util = new Library.Utilities.Utils(Global.URL);
			// first see if we should show the announcement at all. There's no point in going any further if we
			// shouldn't be showing the announcement.
			if (Global.ShowAnnouncement)
			{
				// check to see if we're only supposed to show it on the index page
				// if we are, first check to see if the page is the index page
				string strIndex = Global.URL + "/Index.aspx";
				// do a lower case comparison
				string strPageURL = Request.Url.AbsoluteUri.ToLower();
				bool isIndexPage = strPageURL.StartsWith(strIndex.ToLower());
				// The HTML is built even when the table is then hidden on this page.
				this.tblAnnouncementCell.InnerHtml = util.PreProcessPost(this._session,
					Global.GlobalAnnouncement, true, true, true);
				if (!isIndexPage)
					this.tblAnnouncement.Visible = Global.AnnouncementIsGlobal;
				else
					this.tblAnnouncement.Visible = true;
			}
			else
			{
				this.tblAnnouncement.Visible = false;
			}
			// Set after both branches, so the spacer never shows without the announcement.
			this.tblAnnounceSpacer.Visible = this.tblAnnouncement.Visible;
		}
		#endregion

		#region web form designer generated code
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
