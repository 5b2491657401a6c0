using System;
using System.Web;

namespace SyleLix.WebSite
{
	/// <summary>
	/// Error.aspx: shows the message given in ?Error=. It does not derive from BaseWebForm, so
	/// it opens no board session and cannot redirect to itself when the board can't be reached.
	/// </summary>
	public class ErrorPage : System.Web.UI.Page
	{
		#region Controls
		/// <summary>
		/// Shows the message
		/// </summary>
		protected SyleLix.WebSite.Controls.Error Error1;
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, EventArgs e)
		{
			// Request["Error"] looks in the query string, the form, the cookies and the server
			// variables.
			string message = Request["Error"];
			if (message == null || message.Length == 0)
				message = "An unknown error occurred.";
			// "#13" is the line break of the library's messages
			Error1.ErrorMessage = HttpUtility.HtmlEncode(message).Replace("#13", "<br>");
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// Wires the handlers
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
