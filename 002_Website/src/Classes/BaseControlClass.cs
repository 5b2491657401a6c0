/*
 * Base for the site's user controls, providing cookie helpers, request value lookup, redirects
 * rooted at Global.URL and the current UserSession. GetSession keeps the session object in ASP.NET
 * session state under one key. On the first call it rebuilds the session from the username and
 * session-ID cookies, falling back to a guest login.
 */
using System;
using System.Web.UI;
using System.Web;
using SyleLix.Library;
using SyleLix.Library.BOL;
namespace SyleLix.WebSite.Classes
{
    public class BaseControlClass : UserControl
    {
        public BaseControlClass()
        {
        }

        /// <summary>
        /// Looks in the request cookies first, then in cookies already set on the response; a
        /// missing or empty value yields Default.
        /// </summary>
        protected string CookieGetValue(string CookieName, string Default)
        {
            string RetVal=null;
            if(Request.Cookies[CookieName]!=null)
                RetVal=Request.Cookies[CookieName].Value;
            if(RetVal==null && Response.Cookies[CookieName]!=null)
                RetVal=Response.Cookies[CookieName].Value;            
            if(RetVal==null||RetVal.Length==0)
                RetVal=Default;
            return RetVal;
        }
        
        protected void CookieCreate(string CookieName, string Value, DateTime Expires)
        {
            HttpCookie Cookie=new HttpCookie(CookieName, Value);
            Cookie.Expires=Expires;
            Response.Cookies.Add(Cookie);

        }

        protected void DoRedirect(string URL)
        {
            // Global.URL is prefixed, so callers pass site-relative paths such as
            // "/Admin/NoPermission.aspx".
            Response.Redirect(Global.URL+URL);
        }
        protected void CookieDelete(string CookieName)
        {
            HttpCookie Cookie=Response.Cookies[CookieName];
            // An expiry 50 days back makes the browser discard the cookie; when the lookup returns
            // null, nothing is changed.
            if(Cookie!=null)
                Cookie.Expires=System.DateTime.Now.AddDays(-50);
        }

        protected UserSession GetSession()
        {
            UserSession RetVal=null;
            if(Session["DNFBB_USERSESSION"]==null)
            {
                try
                {
                    string Uname=CookieGetValue(Global.CookieUsername, String.Empty);
                    string SessionID=CookieGetValue(Global.CookiePassword, String.Empty);
                    // Either cookie being empty means there is no saved login, so a guest session
                    // is started.
                    if(Uname.Length==0 || SessionID.Length==0)
                        RetVal=UserSession.LoginGuestUser(Global.BoardID, Global.LoginDays,Global.InternalCache,Request.UserHostAddress);
                    else
                    {
                        try
                        {
                            RetVal=new UserSession(SessionID, true, Global.InternalCache);
                        }
                        catch
                        {
                            // A session ID that cannot be restored also falls back to a guest
                            // login.
                            RetVal=UserSession.LoginGuestUser(Global.BoardID, Global.LoginDays, Global.InternalCache,Request.UserHostAddress);
                        }
                    }					
                    Session["DNFBB_USERSESSION"]=RetVal;
                }
                catch(Exception Ex)
                {
                    // Reached when a guest login or storing the session throws; the message is
                    // URL-encoded into the query string.
                    DoRedirect(String.Format("/Error.aspx?Error={0}", Server.UrlEncode(Ex.Message)));
                }
            }
            else
                RetVal=(UserSession)Session["DNFBB_USERSESSION"];
            return RetVal;
        }
        
        protected string GetFormValue(string Name, string Default)
        {
            string RetVal=String.Empty;
            // Request[Name] searches the query string, form, cookies and server variables; an
            // empty value counts as missing.
            if( (Request[Name]!=null) && (Request[Name]!=String.Empty) )
                RetVal=Request[Name];
            else
                RetVal=Default;
            return RetVal;
        }
        protected string GetFormValue(string Name)
        {
            return GetFormValue(Name, String.Empty);
        }

    }
}
