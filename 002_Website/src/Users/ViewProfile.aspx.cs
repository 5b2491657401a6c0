namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// ViewProfile.aspx?userid=: a member's profile; administrators also edit the member's groups
	/// </summary>
	public class ViewProfile : SyleLix.WebSite.Classes.BaseWebForm
	{
		protected SyleLix.WebSite.Users.Controls.ViewUserProfile ViewUserProfile1;
		protected SyleLix.WebSite.Users.Controls.UserGroups UserGroups1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;

		private void Profile_Error(System.Exception e)
		{
			this.ErrMsg.Visible = true;
			this.ErrMsg.ErrorMessage = System.Web.HttpUtility.HtmlEncode(e.Message);
			this.ViewUserProfile1.Visible = false;
			this.UserGroups1.Visible = false;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or unreadable userid yields 0.
			long userID = GetFormValue("userid", (long)0);

			// Subscribe before setting UserID. Each control loads and reports errors as soon as
			// its ID is set.
			this.ViewUserProfile1.OnUpdateError += new SyleLix.Library.Delegates.EventFailed(this.Profile_Error);
			this.UserGroups1.OnError += new SyleLix.Library.Delegates.EventFailed(this.Profile_Error);
			// The groups control still receives the ID when it is hidden for non-administrators.
			this.UserGroups1.Visible = GetSession().UserDetails.IsAdministrator();
			this.UserGroups1.UserID = userID;
			this.ViewUserProfile1.UserID = userID;
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
