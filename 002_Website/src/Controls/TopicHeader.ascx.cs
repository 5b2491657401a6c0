/*
 * Renders a forum's header: a breadcrumb link back to the index plus New Topic and Subscribe
 * buttons, each gated by the user's permissions. Setting Forum and Page_Load both call
 * LoadForumDetails, so it can run twice in one request; without a forum both buttons are hidden.
 * The subscribe button toggles the user's subscription to the forum and swaps its caption to
 * match.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.WebSite.Classes;

using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for TopicHeader.
	/// </summary>
	public class TopicHeader : BaseControlClass {
		private Forum _forum;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellLink;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.WebControls.Button btnNewTopic;
        protected System.Web.UI.WebControls.Button btnSubscribe;

		/// <summary>
		/// Recomputed from the user's details on every LoadForumDetails call; btnSubscribe_Click
		/// relies on Load having run first, which ASP.NET ensures because postback events fire
		/// after Load.
		/// </summary>
		bool _subscribed;
		
		public Forum Forum
		{
			get 
            {
                return _forum;
            }
			set 
            {
                _forum = value;
                LoadForumDetails();
            }
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
        private void InitializeComponent()
        {    
            this.btnNewTopic.Click += new System.EventHandler(this.btnNewTopic_Click);
            this.btnSubscribe.Click += new System.EventHandler(this.btnSubscribe_Click);
			this.Load += new System.EventHandler(this.Page_Load);
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            LoadForumDetails();
        }

		private void LoadForumDetails()
		{
            if(_forum == null)
            {
                btnNewTopic.Visible = false;
                btnSubscribe.Visible = false;
                return;
            }

			btnNewTopic.Enabled = GetSession().UserDetails.PermPostToForum == SyleLix.Library.Enums.PermissionResult.Access;

			cellLink.InnerHtml = string.Format("<A HREF=\"Index.aspx\">Index</a> > <B>{0}</B>",_forum.Name);
            btnSubscribe.Visible = GetSession().UserDetails.PermSubscribeToForum == SyleLix.Library.Enums.PermissionResult.Access; 
			_subscribed = GetSession().UserDetails.SubScribedToForum(_forum);

			// The caption is set here only on the first request; on postbacks it comes from view
			// state and from btnSubscribe_Click.
			if (!IsPostBack && btnSubscribe.Visible)
			{
				if(_subscribed)
					btnSubscribe.Text = "Unsubscribe";
				else
					btnSubscribe.Text = "Subscribe";
			}
		}

		private void btnNewTopic_Click(object sender, System.EventArgs e)
		{
			DoRedirect("/PostTopic.aspx?id="+ _forum.ID);
		}

		private void btnSubscribe_Click(object sender, System.EventArgs e)
		{
			_subscribed = !_subscribed;
			GetSession().UserDetails.SubscribeToForum(_forum,_subscribed);
			if(_subscribed)
				btnSubscribe.Text = "Unsubscribe";
			else
				btnSubscribe.Text = "Subscribe";
		}
	}
}
