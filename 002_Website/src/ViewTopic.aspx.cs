namespace SyleLix.WebSite
{
	using System;
	using System.Web.UI.HtmlControls;
	using SyleLix.WebSite.Classes;
	using SyleLix.WebSite.Controls;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Exceptions;
	using SyleLix.Library.Utilities;

	public class ViewTopic : BaseWebForm
	{
		protected NoPermissions Permissions;
		protected HtmlTableCell tdHeaderSpace;
		protected HtmlTableCell tdFooterSpace;
		protected HtmlTableCell tdPosts;
		protected HtmlTable tblPosts;
		protected PostHeader PostHeader1;
		protected PostHeader PostHeader2;

		// Topic that we are currently viewing
		private Topic _topic;

		// Current session
		private UserSession _session;

		public string GetTopicTitle()
		{
			if( _topic != null )
				return _topic.Subject;

			return "Invalid Topic";
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{			

				long topicid = GetFormValue("ID", 0);

				// ID 0, meaning missing or unreadable, is rejected before any lookup.
				if( topicid == 0 )
										throw new TopicException("Invalid Topic ID");

				_session = GetSession();

				// Obtain the topic, and there rest of the stuff based on this ID
				_topic = Topic.Find(_session, topicid);
				if( _topic == null )
					throw new TopicException("Invalid Topic");

				PostHeader1.Topic = _topic;
				PostHeader2.Topic = _topic;


				// Increment topic view count
				_topic.IncrementViewCount();

				Posts posts = _topic.Posts;
				
				// With no posts only the header and footer spacers show. Otherwise only the posts
				// table shows.
				tdFooterSpace.Visible = (posts.Count == 0);
				tdHeaderSpace.Visible = tdFooterSpace.Visible;
				tblPosts.Visible = !tdFooterSpace.Visible;

				if( posts.Count > 0 )
				{
					PostHeader1.Visible = true;
					PostHeader2.Visible = true;

					// Iterate through the posts
					HtmlTable table = CreateTable(string.Empty, 0);
					for( int i = 0; i < posts.Count; i++ )
					{
						HtmlTableRow tr = CreateRow(tblPosts);
						HtmlTableCell td = CreateCell(tr, string.Empty);
						
						ViewPost vp = (ViewPost)LoadControl("Controls/ViewPost.ascx");
						vp.Post = posts[i];
						// Posts are numbered from 1 in list order, and only the final one is
						// flagged as LastPost.
						vp.PostCount = i + 1;

						if( i == posts.Count - 1 )
							vp.LastPost = true;

						td.Controls.Add(vp);
						
						// A 4-pixel spacer row follows every post, the last one included.
						AddBlankRow(tblPosts);
					}
					

					tdPosts.Controls.Add(table);
				}
			}
			catch( Exception ex )
			{
				// Any failure, not only permissions, hides the posts and shows the message.
				Permissions.Visible = true;
				Permissions.Message = ex.Message;
			}
		}

		private void AddBlankRow(HtmlTable Table)
		{
			HtmlTableRow tr = CreateRow(Table, string.Empty, 4);
			HtmlTableCell cell =  CreateCell(tr, string.Empty);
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
