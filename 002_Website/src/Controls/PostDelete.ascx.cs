/*
 * Shows a summary of one post so the user can confirm its deletion, and raises OnDeletePost with
 * that post when the confirm button is clicked. Assigning the post property fills the breadcrumb,
 * author and message cells at once. Errors from loading or from the delete handler are passed to
 * OnError.
 */
using System;

using SyleLix.Library;
using SyleLix.Library.BOL;
using SyleLix.Library.Consts;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite.Controls
{
	public class PostDelete : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellUserDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellPostDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellMessage;
		protected System.Web.UI.WebControls.Button btnConfirmDelete;

		public event Library.Delegates.EventError OnError;
		public event Library.Delegates.EventDeletePost OnDeletePost;

		private SyleLix.Library.BOL.Post _post;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		private void Load_Post()
		{
			try
			{
				// A null post is reported through OnError instead of rendering empty cells.
				if (this._post == null)
					throw new System.Exception("Invalid Post");

				// load the topic
				Topic topic = Topic.Find(GetSession(), this._post.TopicID);
				this.cellPostDetails.InnerHtml =
					string.Format("<A HREF=\"viewforum.aspx?id={3}\">{0}</a>&nbsp;&raquo;&nbsp;<a href=\"viewtopic.aspx?id={4}\">{1}</a>&nbsp;&raquo;&nbsp;<a href=\"viewtopic.aspx?id={4}#p{5}\">{2}</a>",
						System.Web.HttpUtility.HtmlEncode(topic.Forum.Name), System.Web.HttpUtility.HtmlEncode(topic.Subject), this._post.Posted, 
						topic.Forum.ID, topic.ID, this._post.ID);
				// Replies is one less than the topic's post count, so a topic with 5 posts shows
				// Replies: 4.
				this.cellUserDetails.InnerHtml =
					string.Format("<B>{0}</B><BR>Replies: {1}", System.Web.HttpUtility.HtmlEncode(this._post.UserName), topic.PostCount - 1);
				Utils util = new Utils(Global.URL);
				string strMessage = this._post.Message;
				// Long messages are cut to MaxPostLength and then back to the last space so no
				// word is split. For example, with a limit of 10, "hello world again" becomes
				// "hello worl", then "hello", then "hello...". If no space is left, all
				// MaxPostLength characters are kept before the ellipsis.
				if (strMessage.Length > Constants.MaxPostLength)
				{
					// reduce the length of the messages
					strMessage = strMessage.Remove(Constants.MaxPostLength, strMessage.Length - Constants.MaxPostLength);
					// Guarantees the loop below stops at a space instead of emptying the string.
					if (strMessage.IndexOf(' ') >= 0)
					{
						while (!strMessage.EndsWith(" "))
						{
							strMessage = strMessage.Remove(strMessage.Length - 1, 1);
						}
						strMessage = strMessage.Remove(strMessage.Length - 1, 1);
					}
					strMessage = strMessage + "...";
				}
				this.cellMessage.InnerHtml = util.PreProcessPost(GetSession(),
					strMessage, this._post.ShowSmilies, this._post.ShowImgTags, this._post.ShowBBCode);
			}
			catch(System.Exception ex)
			{
                OnError?.Invoke(this, new Library.Delegates.ErrorEventArgs(ex));
            }
		}

		private void btnConfirmDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// invoke the post delete event to delegate who is supposed to process this event
				OnDeletePost?.Invoke(this, new Library.Delegates.DeletePostEventArgs(this._post));
			}
			catch(Exception ex)
			{
                OnError?.Invoke(this, new Library.Delegates.ErrorEventArgs(ex));
            }
		}

		public SyleLix.Library.BOL.Post post
		{
			get { return this._post; }
			// Setting the post renders it immediately, so it must be assigned after OnInit has
			// bound the cells. The click handler passes whichever post was assigned during the
			// current request.
			set
			{
				this._post = value;
				Load_Post();
			}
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnConfirmDelete.Click += new System.EventHandler(this.btnConfirmDelete_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
