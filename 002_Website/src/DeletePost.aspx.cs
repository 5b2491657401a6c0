using System;
using SyleLix.Library.Delegates;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite
{
	/// <summary>
	/// DeletePost.aspx?PostID=: asks to confirm deleting a post, deletes it and returns to its topic (or its forum when the topic went with it)
	/// </summary>
	public class DeletePost : BaseWebForm
	{
		protected SyleLix.WebSite.Controls.Error Error1;
		protected SyleLix.WebSite.Controls.PostDelete PostDelete1;

		private void Page_Load(object sender, EventArgs e)
		{
			// The handlers are attached before the post is looked up, so an exception from Find is
			// shown through Show_Error.
			PostDelete1.OnDeletePost += new EventDeletePost(Delete_Post);
			PostDelete1.OnError += new EventError(Show_Error);
			try
			{
				PostDelete1.post = SyleLix.Library.BOL.Post.Find(GetSession(), GetFormValue("PostID", 0L));
			}
			catch (Exception ex)
			{
				Show_Error(this, new ErrorEventArgs(ex));
			}
		}

		private void Delete_Post(object sender, DeletePostEventArgs e)
		{
			// The topic is read before the delete, so PostCount is the count from before it. A
			// count of 1 means the deleted post was the topic's only one.
			SyleLix.Library.BOL.Topic topic = SyleLix.Library.BOL.Topic.Find(GetSession(), e.post.TopicID);
			e.post.Delete();
			// the topic goes with its only post: back to its forum
			if (topic.PostCount <= 1) DoRedirect("/ViewForum.aspx?id=" + topic.Forum.ID);
			else DoRedirect("/ViewTopic.aspx?ID=" + e.post.TopicID);
		}

		private void Show_Error(object sender, ErrorEventArgs e)
		{
			PostDelete1.Visible = false;
			Error1.Visible = true;
			// Encoded because an exception message is put into the page as HTML.
			Error1.ErrorMessage = Server.HtmlEncode(e.exception.Message);
		}

		override protected void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
