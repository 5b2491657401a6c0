using System;
using System.Configuration;
using System.Web;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite
{
	/// <summary>
	/// The board's application: holds the board settings every page reads.
	/// BoardID, URL and VersionCheckURL come from web.config appSettings, the rest from the
	/// board settings (section "Board") that Admin/EditSettings and Admin/EditFeeds write.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		#region Version
		/// <summary>
		/// Major version of this board
		/// </summary>
		public const int MajorVersion = 1;

		/// <summary>
		/// Minor version of this board
		/// </summary>
		public const int MinorVersion = 1;

		/// <summary>
		/// Version of this board as shown in the footer and the admin home
		/// </summary>
		public static string BoardVersion
		{
			// MajorVersion 1 and MinorVersion 1 give "1.1".
			get { return MajorVersion.ToString() + "." + MinorVersion.ToString(); }
		}
		#endregion

		#region Private Variables
		/// <summary>
		/// This lock guards LoadBoardSettings, so retries from concurrent requests do not
		/// interleave their writes. The getters read the fields without it.
		/// </summary>
		private static readonly object _lock = new object();
		private static long _boardid = 1;
		private static string _url = string.Empty;
		private static string _versioncheckurl = string.Empty;
		private static string _loaderror = "Board settings not loaded";
		/// <summary>
		/// These defaults apply until a load succeeds. They match the defaults passed to
		/// GetBoardSettings.
		/// </summary>
		private static string _title = "SyleLix";
		private static string _cookieusername = "DNFBB_USERNAME";
		private static string _cookiepassword = "DNFBB_PASSWORD";
		private static int _logindays = 30;
		private static bool _internalcache = false;
		private static bool _showsmiliesintitles = true;
		private static bool _requirepostvalidation = false;
		private static bool _allowavatars = false;
		private static bool _hideemailaddresses = true;
		private static bool _showannouncement = false;
		private static bool _announcementisglobal = false;
		private static string _globalannouncement = string.Empty;
		private static FeedType _globalfeedtype = FeedType.None;
		private static bool _showboardlevelfeed = false;
		private static bool _showcategorylevelfeeds = false;
		private static bool _showforumlevelfeeds = false;
		private static bool _includefullmsginfeed = false;
		private static int _maximumfeeditems = 10;
		private static int _maxmessagefragmentlength = 200;
		private static string _feedwebmasteremail = string.Empty;
		#endregion

		#region web.config Settings
		/// <summary>
		/// ID of the board this site shows (appSettings BoardID)
		/// </summary>
		public static long BoardID
		{
			get { return _boardid; }
		}

		/// <summary>
		/// Base URL of the site, without a trailing slash (appSettings URL)
		/// </summary>
		public static string URL
		{
			get { return _url; }
		}

		/// <summary>
		/// Where the admin home reads the latest board version (appSettings VersionCheckURL)
		/// </summary>
		public static string VersionCheckURL
		{
			get { return _versioncheckurl; }
		}

		/// <summary>
		/// "" when the settings were loaded, else why loading failed
		/// </summary>
		public static string LoadError
		{
			get { return _loaderror; }
		}
		#endregion

		#region Board Settings
		/// <summary>
		/// Title of the board (setting "Title")
		/// </summary>
		public static string Title
		{
			get { return _title; }
		}

		/// <summary>
		/// Name of the cookie holding the user name (setting "UserNameCookie")
		/// </summary>
		public static string CookieUsername
		{
			get { return _cookieusername; }
		}

		/// <summary>
		/// Name of the cookie holding the session id of the login (setting "PasswordCookie")
		/// </summary>
		public static string CookiePassword
		{
			get { return _cookiepassword; }
		}

		/// <summary>
		/// Days a login (and its cookies) lasts (setting "Login Days")
		/// </summary>
		public static int LoginDays
		{
			get { return _logindays; }
		}

		/// <summary>
		/// Whether sessions cache what they read (setting "Use Internal Cache")
		/// </summary>
		public static bool InternalCache
		{
			get { return _internalcache; }
		}

		/// <summary>
		/// Whether smilies are shown in topic titles (setting "Show Smilies in Title")
		/// </summary>
		public static bool ShowSmiliesInTitles
		{
			get { return _showsmiliesintitles; }
		}

		/// <summary>
		/// Whether posting asks for the code of the validation image (setting "Require Post Validation")
		/// </summary>
		public static bool RequirePostValidation
		{
			get { return _requirepostvalidation; }
		}

		/// <summary>
		/// Whether users may have avatars (setting "Allow User Avatars")
		/// </summary>
		public static bool AllowAvatars
		{
			get { return _allowavatars; }
		}

		/// <summary>
		/// Whether other users' e-mail addresses are cut short for non-administrators (setting "Hide Email Addresses")
		/// </summary>
		public static bool HideEmailAddresses
		{
			get { return _hideemailaddresses; }
		}

		/// <summary>
		/// Whether the announcement is shown (setting "Show Announcement")
		/// </summary>
		public static bool ShowAnnouncement
		{
			get { return _showannouncement; }
		}

		/// <summary>
		/// Whether the announcement shows on every page, not only the index (setting "Show Global Announcement")
		/// </summary>
		public static bool AnnouncementIsGlobal
		{
			get { return _announcementisglobal; }
		}

		/// <summary>
		/// Text of the announcement, BBCode allowed (setting "Global Announcement")
		/// </summary>
		public static string GlobalAnnouncement
		{
			get { return _globalannouncement; }
		}
		#endregion

		#region Feed Settings
		/// <summary>
		/// Kind of feed the board offers (setting "Feed Type": Disabled, RSS or Atom)
		/// </summary>
		public static FeedType GlobalFeedType
		{
			get { return _globalfeedtype; }
		}

		/// <summary>
		/// Whether the header shows the board feed (setting "Show Board Level Feed")
		/// </summary>
		public static bool ShowBoardLevelFeed
		{
			get { return _showboardlevelfeed; }
		}

		/// <summary>
		/// Whether the index shows a feed per category (setting "Show Category Level Feeds")
		/// </summary>
		public static bool ShowCategoryLevelFeeds
		{
			get { return _showcategorylevelfeeds; }
		}

		/// <summary>
		/// Whether forums show their feed (setting "Show Forum Level Feeds")
		/// </summary>
		public static bool ShowForumLevelFeeds
		{
			get { return _showforumlevelfeeds; }
		}

		/// <summary>
		/// Whether feed items carry the whole message (setting "Include Full Message In Feed")
		/// </summary>
		public static bool IncludeFullMsgInFeed
		{
			get { return _includefullmsginfeed; }
		}

		/// <summary>
		/// Number of items in a feed (setting "Maximum Feed Items")
		/// </summary>
		public static int MaximumFeedItems
		{
			get { return _maximumfeeditems; }
		}

		/// <summary>
		/// Length of the message fragment in a feed item (setting "Maximum Feed Fragment Length")
		/// </summary>
		public static int MaxMessageFragmentLength
		{
			get { return _maxmessagefragmentlength; }
		}

		/// <summary>
		/// E-mail of the feeds' web master (setting "Web Master Email")
		/// </summary>
		public static string FeedWebMasterEmail
		{
			get { return _feedwebmasteremail; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads web.config and the board settings. Runs at application start, when the
		/// admin pages have changed settings, and again on requests while LoadError is set.
		/// </summary>
		public static void LoadBoardSettings()
		{
			lock (_lock)
			{
				Utils u = new Utils();

				_boardid = u.StrToIntDef(ConfigurationManager.AppSettings["BoardID"], (long)1);
				string url = ConfigurationManager.AppSettings["URL"];
				_url = url == null ? string.Empty : url.Trim().TrimEnd('/');
				string versionurl = ConfigurationManager.AppSettings["VersionCheckURL"];
				_versioncheckurl = versionurl == null ? string.Empty : versionurl.Trim();

				// The web.config values above are refreshed even when the board settings cannot be
				// read.
				try
				{
					if (!UserSession.BoardExists(_boardid))
					{
						// Returns with _loaderror set and the older board settings still in place,
						// so the next request tries again.
						_loaderror = string.Format("Board {0} does not exist", _boardid);
						return;
					}

					Options opt = new Options();
					_title = opt.GetBoardSettings(_boardid, "Board", "Title", "SyleLix");
					_cookieusername = opt.GetBoardSettings(_boardid, "Board", "UserNameCookie", "DNFBB_USERNAME");
					_cookiepassword = opt.GetBoardSettings(_boardid, "Board", "PasswordCookie", "DNFBB_PASSWORD");
					_logindays = u.StrToIntDef(opt.GetBoardSettings(_boardid, "Board", "Login Days", "30"), 30);
					_internalcache = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Use Internal Cache", "F"));
					_showsmiliesintitles = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Smilies in Title", "T"));
					_requirepostvalidation = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Require Post Validation", "F"));
					_allowavatars = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Allow User Avatars", "F"));
					_hideemailaddresses = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Hide Email Addresses", "T"));

					_showannouncement = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Announcement", "F"));
					_announcementisglobal = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Global Announcement", "F"));
					_globalannouncement = opt.GetBoardSettings(_boardid, "Board", "Global Announcement", string.Empty);

					// A stored value that does not parse gives None. The default passed is the
					// name of FeedType.Disabled.
					_globalfeedtype = ParseFeedType(opt.GetBoardSettings(_boardid, "Board", "Feed Type", FeedType.Disabled.ToString()));
					_showboardlevelfeed = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Board Level Feed", "F"));
					_showcategorylevelfeeds = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Category Level Feeds", "F"));
					_showforumlevelfeeds = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Show Forum Level Feeds", "F"));
					_includefullmsginfeed = u.StrToBool(opt.GetBoardSettings(_boardid, "Board", "Include Full Message In Feed", "F"));
					_maximumfeeditems = u.StrToIntDef(opt.GetBoardSettings(_boardid, "Board", "Maximum Feed Items", "10"), 10);
					_maxmessagefragmentlength = u.StrToIntDef(opt.GetBoardSettings(_boardid, "Board", "Maximum Feed Fragment Length", "200"), 200);
					_feedwebmasteremail = opt.GetBoardSettings(_boardid, "Board", "Web Master Email", string.Empty);

					// Cleared only after every setting is read. An exception partway through
					// leaves some new and some old values, with LoadError set.
					_loaderror = string.Empty;
				}
				catch (Exception ex)
				{
					_loaderror = "Could not load the board settings: " + ex.Message;
				}
			}
		}

		/// <summary>
		/// Creates the administration class for the session's user (an administrator)
		/// </summary>
		/// <param name="Session">Session of the administrator</param>
		/// <returns>The <see cref="SyleLix.Library.BOL.Admin"/> object of this board</returns>
		public static SyleLix.Library.BOL.Admin GetAdminClass(UserSession Session)
		{
			return new SyleLix.Library.BOL.Admin(Session, BoardID);
		}

		/// <summary>
		/// Called once the user has logged out: forgets the board session kept in the
		/// ASP.NET session and expires the login cookies in the response, so the next
		/// request is a guest's.
		/// </summary>
		public static void HasLoggedOut()
		{
			// Outside a request there is no context and nothing is done.
			HttpContext context = HttpContext.Current;
			if (context == null)
				return;

			// Session is null when session state is off for the request.
			if (context.Session != null)
				context.Session.Remove("DNFBB_USERSESSION");

			ExpireCookie(context, CookieUsername);
			ExpireCookie(context, CookiePassword);
		}

		private static void ExpireCookie(HttpContext Context, string Name)
		{
			HttpCookie cookie = new HttpCookie(Name, string.Empty);
			// An expiry in the past makes the browser drop the cookie. The empty value also
			// replaces the stored one.
			cookie.Expires = DateTime.Now.AddDays(-50);
			Context.Response.Cookies.Set(cookie);
		}

		private static FeedType ParseFeedType(string Value)
		{
			try
			{
				// Case-insensitive, so "atom_10" matches. Enum.Parse also accepts numeric strings,
				// including numbers that are not defined in FeedType.
				return (FeedType)Enum.Parse(typeof(FeedType), Value, true);
			}
			catch
			{
				return FeedType.None;
			}
		}
		#endregion

		#region Application Events
		protected void Application_Start(object sender, EventArgs e)
		{
			LoadBoardSettings();
		}

		protected void Application_BeginRequest(object sender, EventArgs e)
		{
			// the database may not have been ready at start: try again until it loads
			if (_loaderror.Length != 0)
				LoadBoardSettings();
		}

		protected void Application_EndRequest(object sender, EventArgs e)
		{
			// Mono can leave the abort of a Response.Redirect that a catch block saw pending on the pooled thread,
			// where it would end the next request run on that thread: clear it with this request
			if ((System.Threading.Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
				System.Threading.Thread.ResetAbort();
		}
		#endregion
	}
}
