using System.Web.UI.HtmlControls;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite {
	/// <summary>
	/// Summary description for Msg.
	/// </summary>
	public class Msg : BaseWebForm {
		
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdCategories;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Controls.MessageDlg MessageDlg1;
        private string _title;
		
		/// <summary>
		/// Returns null until Page_Load has run.
		/// </summary>
		protected string GetMsgTitle() {
			return this._title;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Title and message come from the request, with fixed defaults when absent. The title
			// is kept so GetMsgTitle matches the dialog.
			this._title = this.GetFormValue("Title","Information");
			this.MessageDlg1.Title = this._title;
			this.MessageDlg1.Message = this.GetFormValue("Message","Message information is missing");
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
