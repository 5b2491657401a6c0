/*
 * Base page for every site page. It resolves the visitor's UserSession, keeping it cached in
 * ASP.NET session state and otherwise logging in from cookies or as a guest. It also refreshes
 * online status, redirects banned users, and offers helpers to build HTML tables and read cookies
 * and form values. OnInit calls GetSession, which on first use calls LoginUser, and LoginUser
 * checks BoardExists and reads the cookies. Load or login errors redirect to Error.aspx with a
 * URL-encoded message. Derived pages call base.OnInit first so these checks come before their own.
 */
using System;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;


namespace SyleLix.WebSite.Classes
{
	

	
	public class BaseWebForm : System.Web.UI.Page
	{
		public BaseWebForm()
		{
			
		}

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			// get users session
			UserSession session = GetSession();

			// Online status is refreshed only on first load, and that call may replace session
			// through ref. The ban check that follows is skipped while Global.LoadError is set,
			// and also when the path already contains UserIsBanned.aspx, so the banned page does
			// not redirect to itself.
			if(!IsPostBack) UpdateOnlineStatus(ref session);

			// banned users go to the banned page
			if(Global.LoadError == "" && session.UserIsBanned() && Request.Path.IndexOf("UserIsBanned.aspx") == -1)
				DoRedirect("/Users/UserIsBanned.aspx");
		}

		/// <summary>
		/// Returns a full-width table with no border or padding; the table is not attached to any
		/// page, so the caller must add it.
		/// </summary>
		protected HtmlTable CreateTable(string ClassName, int CellSpacing)
		{
			// empty containing table
			HtmlTable t = new HtmlTable();
			t.Attributes.Add("class", ClassName);
			t.CellPadding = 0;
			t.CellSpacing = CellSpacing;
			t.Border = 0;
			t.Width = "100%";

			return t;
		}

		protected HtmlTableRow CreateRow(HtmlTable Table)
		{
			return CreateRow(Table, string.Empty);
		}

		protected HtmlTableRow CreateRow(HtmlTable Table, string ClassName)
		{
			return CreateRow(Table, ClassName, 0);
		}

		/// <summary>
		/// An empty class or a zero height leaves that attribute unset; the row is appended to
		/// Table before it is returned.
		/// </summary>
		protected HtmlTableRow CreateRow(HtmlTable Table, string ClassName, int Height)
		{
			// new table row
			HtmlTableRow r =  new HtmlTableRow();
			if(ClassName != string.Empty)r.Attributes.Add("class",ClassName);
			if(Height != 0) r.Height = Height.ToString();
			Table.Rows.Add(r);
			return r;
		}
		
		protected HtmlTableCell CreateCell(HtmlTableRow Row, string ClassName, string Text) 
		{
			return CreateCell(Row, ClassName, CellAlign.Left, 0, Text, false);
		}

		protected HtmlTableCell CreateCell(HtmlTableRow Row, string Text) 
		{
			// This overload uses left alignment, zero width and height, and plain text.
			return CreateCell(Row, string.Empty, CellAlign.Left, 0, 0, Text, false);
		}

		protected HtmlTableCell CreateCell(HtmlTableRow Row, string ClassName, CellAlign Alignment, int Width, string Text, bool IsHTML)
		{
			return CreateCell(Row, ClassName, Alignment, Width, 0, Text, IsHTML);
		}

		protected HtmlTableCell CreateCell(HtmlTableRow Row, string ClassName, CellAlign Alignment, int Width, string Text)
		{
			return CreateCell(Row, ClassName, Alignment, Width, 0, Text, false);
		}

		/// <summary>
		/// A Width of -1 becomes "100%", 0 leaves it unset, and 200 becomes "200". Empty text is
		/// written as HTML "&amp;nbsp;". Other text goes through InnerText, so it is encoded,
		/// unless IsHTML is set. The cell is appended to Row.
		/// </summary>
		protected HtmlTableCell CreateCell(HtmlTableRow Row, string ClassName, CellAlign Alignment, int Width, int Height, string Text, bool IsHTML)
		{
			// new table cell
			HtmlTableCell c = new HtmlTableCell();

			if(ClassName != string.Empty)c.Attributes.Add("class",ClassName);
			c.Align = Alignment.ToString();
			if(Width != 0) c.Width = Width==-1?"100%":Width.ToString();
			if(Height != 0)c.Height = Height.ToString();
			if(IsHTML || Text == string.Empty)
				c.InnerHtml = Text==string.Empty?"&nbsp;":Text;
			else c.InnerText = Text;

			Row.Cells.Add(c);
			return c;
		}


		/// <summary>
		/// Returns the value for the cookie - tries to get the value from the Request, if no value assigned then tries the Response, if still nothing the default is returned.
		/// </summary>
		protected string CookieGetValue(string CookieName, string Default)
		{
			// Response cookies are checked only when the request has none of that name; an empty
			// value counts as missing and yields Default.
			string sResult = null;

			// try request
			if(Request.Cookies[CookieName] != null) sResult = Request.Cookies[CookieName].Value;

			// try response
			if(sResult == null && Response.Cookies[CookieName] != null) sResult = Response.Cookies[CookieName].Value;

			// apply dafault if needed
			if(sResult == null || sResult.Length == 0) sResult = Default;

			// return value
			return sResult;
		}

		protected void DoRedirect(string URL)
		{
			// Every redirect path is prefixed with Global.URL; the one-argument Response.Redirect
			// ends the response, so code after the call does not run.
			Response.Redirect(Global.URL + URL);
		}

		protected UserSession LoginUser()
		{
			// A missing board redirects before any cookies are read.
			BoardExists();

			// get users cookies
			string sUsername = CookieGetValue(Global.CookieUsername, string.Empty);
			string sSessionID = CookieGetValue(Global.CookiePassword, string.Empty);
			UserSession session = null;

			try
			{
				// attempt to login
				if(sUsername.Length == 0 || sSessionID.Length == 0)
				{
					// A guest login is retried once; a second failure reaches the outer catch and
					// redirects to the error page.
					try
					{
						session = UserSession.LoginGuestUser(Global.BoardID,Global.LoginDays,Global.InternalCache, Request.UserHostAddress);
					}
					catch
					{
						// retry once
						session = UserSession.LoginGuestUser(Global.BoardID,Global.LoginDays,Global.InternalCache, Request.UserHostAddress);
					}
				}
				else
				{
					try
					{
						// Builds the session from the stored session id; any failure falls back to
						// a guest login.
						session = new UserSession(sSessionID, true, Global.InternalCache);
					}
					catch
					{
						// failed login, fall back to guest
						session = UserSession.LoginGuestUser(Global.BoardID,Global.LoginDays,Global.InternalCache, Request.UserHostAddress);
					}
				}
			}
			catch(Exception ex)
			{
				DoRedirect(string.Format("/Error.aspx?Error={0}",Server.UrlEncode(ex.Message)));
			}

			// return user
			return session;
		}

		/// <summary>
		///  meant to be used by standard pages
		/// </summary>
		protected UserSession GetSession()
		{
			// A global load error redirects before any session lookup.
			if(Global.LoadError != "") DoRedirect(string.Format("/Error.aspx?Error={0}",Server.UrlEncode(Global.LoadError)));

			UserSession session = null;
			// The first request of an ASP.NET session logs in and caches the result; later
			// requests reuse the cached object.
			if(Session["DNFBB_USERSESSION"] == null)
			{
				// get and store new session
				session = LoginUser();
				Session["DNFBB_USERSESSION"] = session;
			}
			else session = (UserSession)Session["DNFBB_USERSESSION"];

			return session;
		}

		protected void BoardExists()
		{
			if(!UserSession.BoardExists(Global.BoardID))
				DoRedirect(string.Format("/Error.aspx?Error={0}",Server.UrlEncode(string.Format("An error occured whilst connecting to the board.#13Board ID {0} does not exist.",Global.BoardID))));
		}

		protected void UpdateOnlineStatus(ref UserSession session)
		{
			try
			{
				// update current user status
				session.UserDetails.UpdateOnlineStatus();		
			}
			catch(Exception ex)
			{
				// Only the exact message "Invalid Session ID" triggers a fresh login; any other
				// error is thrown again as a new Exception carrying only its message.
				if(ex.Message == "Invalid Session ID")
				{
					// invalidate session
					Session["DNFBB_USERSESSION"] = null;

					// re login and store
					session = LoginUser();
					// The new session is stored and, through ref, handed back to the caller's
					// variable.
					Session["DNFBB_USERSESSION"] = session;
				}
				else throw new Exception(ex.Message);
			}
		}

		protected string GetBoardTitle()
		{
			// board title...
			if(Global.Title == null || Global.Title.Length == 0) return "Invalid Board";
			else return Global.Title;
		}

		/// <summary>
		/// The result is always Global.URL followed by "/Styles/Default.css"; the GetSession call
		/// can still redirect.
		/// </summary>
		protected string GetUsersCSSChoice()
		{
			// default...
			string strCSSChoice = "/Styles/Default.css";

			UserSession session = GetSession();

			// use global URL
			strCSSChoice = Global.URL + strCSSChoice;

			// return choice...
			return strCSSChoice;
		}

		protected string GetFormValue(string Name, string Default)
		{
			string strResult = string.Empty;

			// A missing or empty form value returns Default.
			if(Request[Name] != null  && Request[Name] != string.Empty) strResult = Request[Name];
			else strResult = Default;

			return strResult;
		}

		protected string GetFormValue(string Name)
		{
			return GetFormValue(Name, string.Empty);
		}

		protected int GetFormValue(string Name, int Default)
		{
			string strResult = string.Empty;
			if(Request[Name] != null  && Request[Name] != string.Empty) strResult = Request[Name];
			else strResult = "";

			// if returning a gui key ignore after #
			if(strResult.IndexOf("#") >0) strResult = strResult.Substring(0,strResult.IndexOf("#"));

			Utils u = new Utils();
			return u.StrToIntDef(strResult,Default);
		}

		protected long GetFormValue(string Name, long Default)
		{
			string strResult = string.Empty;
			if(Request[Name] != null  && Request[Name] != string.Empty) strResult = Request[Name];
			else strResult = "";

			// if returning a gui key ignore after #
			if(strResult.IndexOf("#") >0) strResult = strResult.Substring(0,strResult.IndexOf("#"));

			Utils u = new Utils();
			// Same steps as the int overload, with the text parsed through StrToIntDef and the
			// supplied Default.
			return u.StrToIntDef(strResult,Default);
		}

	
	}
}
