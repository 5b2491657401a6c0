/*
 * Base page for member-only pages: after the shared setup it redirects any session that is not
 * logged in to the no-permission page.
 */
using System;

using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite.Classes
{

	public class BaseUserWebForm : BaseWebForm
	{
		public BaseUserWebForm()
		{
			
		}

		override protected void OnInit(EventArgs e)
		{


			base.OnInit(e);

			// get users session
			UserSession session = GetSession();

			// if not check has perms
			if(!session.IsLoggedIn) DoRedirect("/Users/NoPermission.aspx");
		}
	}
}
