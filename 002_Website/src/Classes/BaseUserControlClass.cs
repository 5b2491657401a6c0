/*
 * Base for user controls that require login: on each Load, a session that is not logged in is
 * redirected to the users' no-permission page.
 */
namespace SyleLix.WebSite.Classes
{
	using System;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Enums;

	public class BaseUserControlClass : BaseControlClass
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (GetSession().IsLoggedIn == false)
				DoRedirect("/Users/NoPermission.aspx");
		}

		public BaseUserControlClass():base()
			=> this.Load += new EventHandler(this.Page_Load);
	}
}
