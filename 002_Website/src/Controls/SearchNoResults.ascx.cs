/*
 * Shows the message for a search that found nothing; the host sets Message, and the control has no
 * load logic of its own.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for SearchNoResults.
	/// </summary>
	public class SearchNoResults : BaseControlClass {
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellPostDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellMessage;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
        }

        /// <summary>
        /// Message goes through InnerText, so the cell shows the text literally with any HTML
        /// characters encoded, and the getter reads back the same text.
        /// </summary>
        public string Message
        {
            get
            {
                return cellMessage.InnerText;
            }
            set
            {
                cellMessage.InnerText = value;
            }
        }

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
