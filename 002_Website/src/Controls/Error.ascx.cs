namespace SyleLix.WebSite.Controls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.Library;
	using SyleLix.WebSite.Classes;

	/// <summary>
	///		Summary description for Error.
	/// </summary>
	public class Error : BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTable tblError;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdErrorMessage;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Reads and writes the cell's InnerHtml, so the message is rendered as HTML markup and not
		/// as encoded text. Pages show it by setting Visible together with this property.
		/// </summary>
		public string ErrorMessage
		{
			get => tdErrorMessage.InnerHtml;
			set => tdErrorMessage.InnerHtml = value;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
