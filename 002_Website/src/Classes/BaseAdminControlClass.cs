/*
 * Base for admin controls: it supplies an admin object taken from the user's session and, during
 * Init, redirects users whose admin rights are denied.
 */
using System;
using SyleLix.Library;
using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Classes
{
	public class BaseAdminControlClass : BaseControlClass
	{	
		private SyleLix.Library.BOL.Admin _adminclass;
		public BaseAdminControlClass()
		{

		}
		protected SyleLix.Library.BOL.Admin AdminClass
		{
			get
			{
				// Fetched on first use and reused for the rest of this control's lifetime.
				if (_adminclass == null)
					_adminclass = Global.GetAdminClass(this.GetSession());
				return _adminclass;
			}

		}
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
            // Runs after base.OnInit, which subclasses reach from their own OnInit after wiring
            // their events.
            UserSession uSession = GetSession();
            if (uSession.UserDetails.PermUserHasAdminRights == Library.Enums.PermissionResult.Denied)
                DoRedirect("/Users/NoPermission.aspx");
		}
	}
}
