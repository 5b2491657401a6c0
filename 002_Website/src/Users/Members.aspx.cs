namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// Members.aspx: searches the members and lists them
	/// </summary>
	public class Members : SyleLix.WebSite.Classes.BaseWebForm
	{
		protected SyleLix.WebSite.Users.Controls.UserSearch UserSearch1;
		protected SyleLix.WebSite.Controls.Error ErrMsg;
		protected System.Web.UI.HtmlControls.HtmlTable tblMembers;

		private void User_Search(object sender, SyleLix.Library.Delegates.UserSearchEventArgs e)
		{
			// The header row comes first, then one row per user in the order Search returns.
			SyleLix.Library.BOL.Users users = SyleLix.Library.BOL.Users.Search(GetSession(), e.SearchText, e.Ascending, e.SortBy, e.Count);

			System.Web.UI.HtmlControls.HtmlTableRow r = CreateRow(tblMembers);
			CreateCell(r, "BoxHeader", "User name");
			CreateCell(r, "BoxHeader", "Posts");
			CreateCell(r, "BoxHeader", "Registered");
			for (int i = 0; i < users.Count; i++)
			{
				r = CreateRow(tblMembers);
				// The user name is HTML-encoded inside the link, and the user's ID goes in the
				// query string. The true flag accompanies the one cell that carries markup.
				CreateCell(r, "BoxStandard", SyleLix.WebSite.Classes.CellAlign.Left, 0, string.Format("<a href=\"{0}/Users/ViewProfile.aspx?userid={1}\">{2}</a>",
					Global.URL, users[i].ID, System.Web.HttpUtility.HtmlEncode(users[i].UserName)), true);
				CreateCell(r, "BoxStandard", users[i].PostCount.ToString());
				CreateCell(r, "BoxStandard", users[i].Registered.ToString());
			}
		}

		private void User_Search_Error(object sender, SyleLix.Library.Delegates.ErrorEventArgs e)
		{
			this.ErrMsg.Visible = true;
			// The message is encoded before display because it may include user input.
			this.ErrMsg.ErrorMessage = System.Web.HttpUtility.HtmlEncode(e.exception.Message);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.ErrMsg.Visible = false;
			this.UserSearch1.OnUserSearch += new SyleLix.Library.Delegates.EventUserSearch(this.User_Search);
			this.UserSearch1.OnError += new SyleLix.Library.Delegates.EventError(this.User_Search_Error);
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
