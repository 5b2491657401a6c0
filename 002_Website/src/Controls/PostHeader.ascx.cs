using System;
using SyleLix.Library;
using SyleLix.Library.Utilities;
using SyleLix.Library.Enums;
using SyleLix.Library.BOL;

namespace SyleLix.WebSite.Controls
{
	/// <summary>
	/// Renders the breadcrumb and action buttons above a topic. Topic must be assigned before Load;
	/// while it is null, nothing is rendered.
	/// </summary>
	public class PostHeader : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.WebControls.Button btnReply;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellLink;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.WebControls.Button btnManageTopic;
		protected System.Web.UI.WebControls.Button btnSubscribe;

		private Topic _topic;
		private UserSession _localsession;
		public Topic Topic
		{
			set{this._topic = value;}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (this._topic != null)
			{
				_localsession = GetSession();
				SetButtonState();
				// create the links based on the values of the topic
				string subject = System.Web.HttpUtility.HtmlEncode(_topic.Subject);
				if (Global.ShowSmiliesInTitles)
				{
					Library.Utilities.Smilies sm = new Library.Utilities.Smilies(Global.URL);
					subject = sm.ReplaceSmilies(subject);
				}
				this.cellLink.InnerHtml = 
					string.Format("<A HREF=\"Index.aspx\">Index</a> > <A HREF=\"ViewForum.aspx?id={0}\">{1}</A> > <B>{2}</B>", 
					_topic.Forum.ID, System.Web.HttpUtility.HtmlEncode(_topic.Forum.Name), subject);
			}
		}

		private void SetButtonState()
		{
			// Reply needs post permission and an open topic.
			if (this._localsession.UserDetails.PermPostToForum == PermissionResult.True 
				&& !_topic.Closed)
				this.btnReply.Enabled = true;
			else
				this.btnReply.Enabled = false;
			// see if any Management permissions are set to true, if they are, then show the Manage Topic link
			if (this._localsession.UserDetails.PermTopicClose == PermissionResult.True || 
				this._localsession.UserDetails.PermTopicStick == PermissionResult.True || 
				this._localsession.UserDetails.PermTopicMove == PermissionResult.True || 
				this._localsession.UserDetails.PermTopicDelete == PermissionResult.True)
				this.btnManageTopic.Visible = true;
			else
				this.btnManageTopic.Visible = false;
			// see if the user can subscribe to the topic
			if (!this.IsPostBack)
			{
				// The subscribe caption is set only on first load. After that it comes from view
				// state, and btnSubscribe_Click updates it.
				if (this._localsession.UserDetails.PermSubscribeToTopic == PermissionResult.True)
					// see if the user is subscribed to the topic, if so, set the Unsubscribe Text
					if (_topic.Subscribed(this._localsession.UserDetails))
						this.btnSubscribe.Text = "Unsubscribe";
					else
						this.btnSubscribe.Text = "Subscribe";
				else
					this.btnSubscribe.Visible = false; // hide the button
			}
		}

		#region Buttons
		/// <summary>
		/// These handlers read _topic, so the host page must assign Topic on every request,
		/// postbacks included.
		/// </summary>
		private void btnReply_Click(object sender, System.EventArgs e)
		{
			DoRedirect(string.Format("/Post.aspx?topicid={0}", this._topic.ID));
		}

		private void btnManageTopic_Click(object sender, System.EventArgs e)
		{
			DoRedirect(string.Format("/ManageTopic.aspx?topicid={0}", _topic.ID));
		}

		/// <summary>
		/// The caption follows the subscription state read at click time, not the button's current
		/// text.
		/// </summary>
		private void btnSubscribe_Click(object sender, System.EventArgs e)
		{
			// check to see if the user is subscribed to the topic, if so, unsubscribe 
			// the user, otherwise subscribe the user to the topic
			if (_topic.Subscribed(GetSession().UserDetails))
			{
				this.btnSubscribe.Text = "Subscribe";
				_topic.UnsubscribeUser(GetSession().UserDetails);
			}
			else
			{
				this.btnSubscribe.Text = "Unsubscribe";
				_topic.SubscribeUser(GetSession().UserDetails);
			}
		}
		#endregion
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnManageTopic.Click += new System.EventHandler(this.btnManageTopic_Click);
			this.btnReply.Click += new System.EventHandler(this.btnReply_Click);
			this.btnSubscribe.Click += new System.EventHandler(this.btnSubscribe_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
