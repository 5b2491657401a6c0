/*
 * Base page for admin pages. It runs the logged-in checks first, then refreshes the user's online
 * status, redirects users without admin rights, and builds an Admin object for the session and
 * board. AdminClass builds one through Global if it is read before OnInit has set it.
 */
using System;

using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite.Classes
{
	public class BaseAdminWebForm : BaseUserWebForm
	{
		protected SyleLix.Library.BOL.Admin _admin = null;


		public BaseAdminWebForm()
		{
			
		}

		public SyleLix.Library.BOL.Admin AdminClass
		{
			get
			{
				if(_admin == null) _admin = Global.GetAdminClass(GetSession());
				return _admin;
			}
		}

		override protected void OnInit(EventArgs e)
		{
			// Base setup runs first, so the session, ban and login checks happen before the
			// admin-rights check.
			base.OnInit(e);
			
			// get users session
			UserSession session = GetSession();

			// update status
			session.UserDetails.UpdateOnlineStatus();

			// no admin rights, no entry
			if(session.UserDetails.PermUserHasAdminRights == PermissionResult.NoAccess) DoRedirect("/Users/NoPermission.aspx");

			// create admin
			_admin = new SyleLix.Library.BOL.Admin(session,Global.BoardID);

		}
	}
}
