namespace SyleLix.WebSite.Users
{
	/// <summary>
	/// NoPermission.aspx: where member-only pages send guests
	/// </summary>
	public class NoPermission : SyleLix.WebSite.Classes.BaseWebForm
	{
		protected SyleLix.WebSite.Controls.NoPermissions Permissions;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Permissions.Message = "You do not have permission to view this page. Please log in or register.";
		}

		override protected void OnInit(System.EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
