using SyleLix.Library.BOL;
using System.Web.UI.HtmlControls;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite {
	/// <summary>
	/// Summary description for ManageTopic.
	/// </summary>
	public class ManageTopic : BaseUserWebForm {
		
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTable tblCategories;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdTopics;
		protected SyleLix.WebSite.Controls.Error Error1;
		protected SyleLix.WebSite.Controls.TopicManagement TopicManagement1;
		Topic _topic;

		private void Page_Load(object sender, System.EventArgs e) {
            try {
                long topicID = GetFormValue("topicid", 0);
                // A missing topicid yields the default 0, which is rejected here before any
                // lookup.
                if (topicID == 0)
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Topic ID");

                _topic = Topic.Find(base.GetSession(), topicID);
				if( _topic == null )
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Topic");

				TopicManagement1.Topic = _topic;

				// Error1 is hidden only on the first request; on postbacks this code leaves its
				// visibility unchanged.
				if( !this.IsPostBack ) {
					this.Error1.Visible = false;
				}
			} catch ( System.Exception ex ) {
				this.Error1.Visible = true;
				this.Error1.ErrorMessage = ex.Message;
			}
		}

		public string GetTopicTitle() {
            // _topic is null when loading failed, so a fixed title is returned instead of
            // throwing.
            if (_topic == null) return "Invalid Topic"; else return _topic.Subject;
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
