/*
 * Shows one search hit as three table cells: user details, post details and the message. Each
 * setter stores its string and writes it straight into its cell as HTML, so any encoding has to
 * happen before the value is set. Each getter returns the stored string rather than reading the
 * cell back.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for SearchResults.
	/// </summary>
	public class SearchResults : BaseControlClass {
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellUserDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellPostDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellMessage;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region properties
		private string _details;
		private string _message;
		private string _userdetails;

		public string Details
		{
			get
            {
                return _details;
            }
			set
            {
                
                _details = value;
				cellPostDetails.InnerHtml =_details; 
            }
		}

		public string Post
		{
			get
            {
                return _message;
            }
			set
            {
                _message = value;
				cellMessage.InnerHtml = _message;
            }
		}

		public string UserDetails
		{
			get
            {
                return _userdetails;
            }
			set
            {
                _userdetails = value;
				cellUserDetails.InnerHtml =value; 
            }
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
