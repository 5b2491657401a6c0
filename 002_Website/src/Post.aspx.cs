/*
 * Handles replying to a topic, quoting a post and editing an existing post, chosen by the topicid,
 * postid and quoteid form values. Page_Load sets _topic, sets _quote when quoteid is nonzero, and
 * loads _post as either the quoted post or the post being edited. Post_Message then branches on
 * those fields. A reply or quote adds a new post to the topic, while an edit assigns the new text
 * and toggles to _post and adjusts the user's topic subscription.
 */
using System.Web.UI.HtmlControls;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite {
	/// <summary>
	/// Summary description for Post.
	/// </summary>
	public class Post : BaseWebForm {
		
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdTopics;
		protected System.Web.UI.HtmlControls.HtmlTable tblCategories;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Controls.Error Error1;
		protected SyleLix.WebSite.Controls.PostReply PostReply1;
		protected SyleLix.WebSite.Controls.ViewPost ViewPost1;
        SyleLix.Library.BOL.Topic _topic;
        SyleLix.Library.BOL.Post _post = null;
        bool _quote = false;

		void Post_Message(object sender, SyleLix.Library.Delegates.PostEventArgs e) {
			try {
				// A quote is posted as a new reply even though _post is set, so only a nonzero
				// postid with no quoteid reaches the edit branch.
				if( this._quote || this._post == null ) {
					if( !e.Validated )
                        throw new SyleLix.Library.Exceptions.ValidationException("Validation Keys do not match");

                    _topic.PostReply(Request.UserHostAddress, e.Message, e.Subscribe, e.ShowSmilies, e.ShowImgTags, e.ShowBBCode);
					// A new reply redirects with the #new fragment, while an edit redirects to #p
					// followed by the post id.
					base.DoRedirect(string.Format("/ViewTopic.aspx?ID={0}#new", this._topic.ID));
				} else {
					if( !e.Validated )
                        throw new SyleLix.Library.Exceptions.ValidationException("Validation Keys do not match");

					this._post.ShowSmilies = e.ShowSmilies;
					this._post.ShowImgTags = e.ShowImgTags;
					this._post.ShowBBCode = e.ShowBBCode;
					this._post.Message = e.Message;
					// The subscription changes only when its current state differs from the
					// checkbox. A subscribed user who unticks it is unsubscribed, an unsubscribed
					// user who ticks it is subscribed, and otherwise nothing is called.
					if( this._topic.Subscribed(base.GetSession().UserDetails) && e.Subscribe == false )
						this._topic.UnsubscribeUser(base.GetSession().UserDetails);
					else if( this._topic.Subscribed(base.GetSession().UserDetails) == false && e.Subscribe == true )
						this._topic.SubscribeUser(base.GetSession().UserDetails);
					base.DoRedirect(string.Format("/ViewTopic.aspx?ID={0}#p{1}",this._topic.ID,this._post.ID));
				}
			} catch ( System.Exception ex ) {
				this.Error1.Visible = true;
				this.Error1.ErrorMessage = ex.Message;
			}
		}

		void Preview_Message(object sender, SyleLix.Library.Delegates.PostEventArgs e) {
			this.Error1.Visible = false;
			SyleLix.Library.BOL.User user = base.GetSession().UserDetails;
			// Unlike the new-topic preview, this preview carries the user's ShowSignature and
			// Signature values.
			SyleLix.Library.BOL.Post post = new SyleLix.Library.BOL.Post(base.GetSession(),0,user.ID,user.UserName,e.Message,
				System.DateTime.Now, System.DateTime.Now, 0, null, Request.UserHostAddress, this._topic.ID, user.ShowSignature, user.Signature, 
				e.ShowSmilies, e.ShowImgTags,e.ShowBBCode);
			this.ViewPost1.Visible = true;
            this.ViewPost1.Preview = true;
            this.ViewPost1.Post = post;
            this.ViewPost1.LoadPostDetails();
		}

		private void Page_Load(object sender, System.EventArgs e) {
			try {
				long topicID = this.GetFormValue("topicid",0);
				long postID = this.GetFormValue("postid",0);
                long quoteID = this.GetFormValue("quoteid", 0);
                // quoteid takes precedence: when it is nonzero, postid is ignored.
                this._quote = (quoteID != 0);
				if( topicID == 0 )
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Topic ID");

                // The post lookups run before the topic null check, so a bad quote or post id is
                // reported even when the topic id is also invalid.
                this._topic = SyleLix.Library.BOL.Topic.Find(base.GetSession(), topicID);
				if( this._quote ) {
					if( quoteID != 0 ) {
						this._post = SyleLix.Library.BOL.Post.Find(base.GetSession(),quoteID);
						if( this._post == null )
                            throw new SyleLix.Library.Exceptions.PostException("Invalid Quote ID");
					}
				} else if( postID != 0 ) {
					this._post = SyleLix.Library.BOL.Post.Find(base.GetSession(),postID);
					if( this._post == null )
                        throw new SyleLix.Library.Exceptions.PostException("Invalid Post ID");
				}
				if( this._topic == null )
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Topic");
				// A closed topic stops replies, quotes and edits alike, and the catch hides the
				// form.
				if( this._topic.Closed )
                    throw new SyleLix.Library.Exceptions.TopicException("Topic is closed");

				if( !this.IsPostBack ) {
					this.Error1.Visible = false;
					this.ViewPost1.Visible = false;
                    if (_post != null)
					{
						// A quote pre-fills the editor with the original wrapped as
						// [quote=UserName], the message, then [/quote], each on its own CRLF-ended
						// line. An edit pre-fills the raw message and the user's current
						// subscription state.
						if( _quote )
							this.PostReply1.Text = string.Format("[quote={0}]\r\n{1}\r\n[/quote]\r\n", _post.UserName, _post.Message);
						else 
						{
							this.PostReply1.Text = _post.Message;
                            this.PostReply1.Subscribed = this._topic.Subscribed(base.GetSession().UserDetails);
                        }
                        // In both cases the original post's smilies, image and BBCode toggles are
                        // copied into the form.
                        PostReply1.ShowSmilies = _post.ShowSmilies;
                        PostReply1.ShowImages = _post.ShowImgTags;
                        PostReply1.ShowBBCode = _post.ShowBBCode;
                    }
				}
				// Handlers are attached on every request so the control's postback events reach
				// this page.
				PostReply1.OnPost+=new SyleLix.Library.Delegates.EventPost(Post_Message);
				PostReply1.OnPreview+=new SyleLix.Library.Delegates.EventPost(Preview_Message);
			} catch ( System.Exception ex ) {
				this.PostReply1.Visible = false;
				this.Error1.Visible = true;
				this.Error1.ErrorMessage = ex.Message;
			}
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
