namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// UserIsBanned.aspx: where banned users are sent
	/// </summary>
	public class UserIsBanned : SyleLix.WebSite.Classes.BaseWebForm
	{
		protected SyleLix.WebSite.Controls.NoPermissions Permissions;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Permissions.Message = "You have been banned from this board.";
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
