/*
 * Renders one forum's topic list as HTML tables built at runtime inside the tdTopics cell.
 * Page_Load reads the ID form value and looks up the forum for the current session. It then fills
 * tdTopics through AddTopic or AddNoTopics; any exception instead shows the Permissions control
 * with that exception's message. Every table starts with a title row from AddTopicNameRow, which
 * may add a feed icon link. A topic table then gets a column header row and one row per topic.
 * _forum is assigned in Page_Load before any row builder runs, and the row builders read its Name
 * and ID.
 */
namespace SyleLix.WebSite
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using SyleLix.WebSite.Classes;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Enums;
	using SyleLix.Library.Exceptions;
	using SyleLix.Library.Utilities;


	public class ViewForum : BaseWebForm
	{
		protected HtmlTableCell tdHeaderSpace;
		protected HtmlTable tblCategories;
		protected HtmlTableCell tdFooterSpace;
		protected SyleLix.WebSite.Controls.NoPermissions Permissions;
		protected HtmlTableCell tdTopics;

		// Forum we are viewing
		protected Forum _forum;
		protected SyleLix.WebSite.Controls.TopicHeader TopicHeader1;


		private void Page_Load(object sender, System.EventArgs e)
		{

			// Starts hidden; only the catch block below makes it visible, so a successful load
			// never shows a message.
			Permissions.Visible = false;

			// An ID of 0 is rejected just below, so an ID of 0 never reaches Forum.Find.
			long id = GetFormValue("ID", 0);
			try
			{
				if( id == 0 )
					throw new ForumException("Invalid Forum ID");

				UserSession session = GetSession();

				// Obtain the actual forum
				_forum = Forum.Find(session, id);
				// A null result covers both an unknown forum and one the session may not view, so
				// the message names both cases.
				if( _forum == null )
					throw new ForumException("Invalid Forum or you do not have permission to view the forum");

				Topics topics = _forum.Topics;
				
				TopicHeader1.Forum = _forum;

				// Did we get topic (at least 1)?
				if( topics == null )
					throw new ForumException("No topics found within forum");

				// Setup headers and footers
				tdFooterSpace.Visible = true;
				tdHeaderSpace.Visible = true;
				tblCategories.Visible = true;

				// Add topic based on if any topic exist or not
				if( topics.Count > 0 )
					AddTopic(topics, tdTopics);
				else
					AddNoTopics(tdTopics);

			}
			catch( Exception ex )
			{
				// Every failure above lands here, including the ForumExceptions thrown
				// deliberately, and the exception text is shown to the user as is.
				Permissions.Visible = true;
				Permissions.Message = ex.Message;
			}
		}

		private void AddBlankRow(HtmlTable Table)
		{
			HtmlTableRow tr = CreateRow(Table, string.Empty, 4);
			HtmlTableCell cell =  CreateCell(tr, string.Empty);
		}



		/// <summary>
		/// The topic table has five columns: Topic (spanning 2), Posts, Views and Last Post. The
		/// title therefore spans all 5, or 4 when a one-column feed icon cell follows it on the
		/// right.
		/// </summary>
		private void AddTopicNameRow(HtmlTable Table, string ForumName)
		{

			HtmlTableRow tr = CreateRow(Table);
			HtmlTableCell header = CreateCell(tr, "BoxHeader", CellAlign.Left, 0, ForumName, false);

			if( Global.ShowForumLevelFeeds && Global.GlobalFeedType != FeedType.None)
			{
				
				// Make the top cell span the entire header, and add 1 empty cell for right alignment
				header.ColSpan = 4;
				string feedPage;
				string iconName;
				switch (Global.GlobalFeedType)
				{
					case FeedType.RSS:
						feedPage = "RSS.aspx";
						iconName = "feed-icon16x16.png";
						break;

					case FeedType.Atom:
						feedPage = "Atom.aspx";
						iconName = "atom-feed-icon16x16.png";
						break;

					default:
						feedPage = string.Empty;
						iconName = string.Empty;
						break;
				}

				string iconUrl;
				// The forum name is HTML-encoded because it goes into the title attribute. With
				// Atom and forum ID 7, the link target ends in "/ItemFeeds/Atom.aspx?forumid=7".
				iconUrl = string.Format("<a href=\"{0}/ItemFeeds/{1}?forumid={2}\" title=\"Click on this icon to reach the Feed for Forum: {3}\"><img src=\"{0}/img/{4}\" border=0></a>", Global.URL, feedPage, _forum.ID, HttpUtility.HtmlEncode(ForumName), iconName);
				HtmlTableCell cell = CreateCell(tr, "BoxHeader", CellAlign.Right, 0, iconUrl, true);
				cell.ColSpan = 1;
				cell.VAlign = "Middle";
			}
			else
				header.ColSpan = 5;
		}

		private void AddHeaderRow(HtmlTable Table)
		{
			HtmlTableRow tr = CreateRow(Table, string.Empty, 20);

			// Spans two columns to sit above the subject cell, which AddTopic also gives a ColSpan
			// of 2.
			HtmlTableCell cell =  CreateCell(tr, "BoxForumHeader", "Topic");
			cell.ColSpan = 2;

			cell =  CreateCell(tr, "BoxForumHeader", CellAlign.Center, 60, "Posts", false);
			
			cell = CreateCell(tr, "BoxForumHeader", CellAlign.Center, 60, "Views", false);

			cell = CreateCell(tr, "BoxForumHeader", CellAlign.Left, 300, "Last Post", false);
		}



		private void AddNoTopics(HtmlTableCell Cell)
		{
			HtmlTable table = CreateTable("Block", 0);
			AddTopicNameRow(table, _forum.Name);
			Cell.Controls.Add(table);

			HtmlTableRow tr = CreateRow(table);
			// Spans 4 columns, one fewer than the five-column layout used by the topic table.
			HtmlTableCell topic = CreateCell(tr, "BoxStandard", CellAlign.Left, -1, "No Topics Exist within this category", true);
			topic.ColSpan = 4;
			Cell.Controls.Add(table);
		}


		private void AddTopic(Topics topics, HtmlTableCell Cell)
		{
			// The table is added to the cell before its rows are filled, and topic rows follow the
			// order of the Topics collection.
			HtmlTable table = CreateTable("Block", 0);
			AddTopicNameRow(table, _forum.Name);	

			AddHeaderRow(table);
			Cell.Controls.Add(table);

			for( int i = 0; i < topics.Count; i++ )
			{
				Topic topic = topics[i];
				AddTopic(table, topic);
			}
			
		}

		private void AddTopic(HtmlTable table, Topic topic)
		{
			HtmlTableRow tr = CreateRow(table);

			HtmlTableCell subject = CreateCell(tr, "BoxStandard", CellAlign.Left, 0, string.Empty, true);
			subject.VAlign = "middle";
			subject.ColSpan = 2;

			string topicImage = "";
			UserSession session = GetSession();
			// Closed and sticky icons take priority over the new/no-new icons. A topic that is
			// both closed and sticky gets the locked image first, then the sticky one. Otherwise a
			// logged-in user whose LastVisitPostDate is earlier than the topic's LastPost sees the
			// new icon, and everyone else sees the no-new icon.
			if( topic.Closed || topic.Sticky )
			{
				if( topic.Closed )
				{
					topicImage += string.Format("<img src=\"{0}/styles/{1}/postlocked.gif\" border=0>", Global.URL, session.UserDetails.Style);
				}
				
				if( topic.Sticky )
				{
					topicImage += string.Format("<img src=\"{0}/styles/{1}/sticky.gif\" border=0>", Global.URL, session.UserDetails.Style);
				}
			}
			else if( session.IsLoggedIn && session.UserDetails.LastVisitPostDate < topic.LastPost )
				topicImage = string.Format("<img src=\"{0}/styles/{1}/postsnew.gif\" border=0>", Global.URL, session.UserDetails.Style);

			else
				topicImage = string.Format("<img src=\"{0}/styles/{1}/postsnonew.gif\" border=0>", Global.URL, session.UserDetails.Style);


			// The subject is encoded before smilies are replaced, so the image markup the
			// replacement inserts is not itself encoded.
			string subTitle = HttpUtility.HtmlEncode(topic.Subject);

			// replace smilies in topics?
			Smilies smile;
			if (Global.ShowSmiliesInTitles)
			{
				smile = new Smilies(Global.URL);
				subTitle = smile.ReplaceSmilies(subTitle);
			}

			// Placeholder order differs from argument order: the image ({1}) comes first, then the
			// link to the topic ID ({0}) with the subject ({2}) and the encoded creator ({3}).
			subject.InnerHtml = string.Format("{1} <a href=\"ViewTopic.aspx?id={0}\">{2}</a> by {3}", 
				topic.ID, 
				topicImage,
				subTitle, 
				HttpUtility.HtmlEncode(topic.Creator));



			CreateCell(tr, "BoxForumHeader", CellAlign.Center, 60, topic.PostCount.ToString());

			CreateCell(tr, "BoxForumHeader", CellAlign.Center, 60, topic.ViewCount.ToString());

			// A LastPost year of 1000 is treated as no last post, and the cell is left empty.
			CreateCell(tr, "BoxStandard", CellAlign.Left, 300, (topic.LastPost.Year == 1000) ? string.Empty : string.Format("<A HREF=\"ViewTopic.aspx?ID={0}#new\">{1}</a> by {2}", topic.ID, Utils.GeneratePostDate(topic.LastPost), HttpUtility.HtmlEncode(topic.LastPoster)), true);
		}


		protected string GetForumTitle()
		{
			// This falls back to the error text when Page_Load failed before _forum was set.
			if( _forum != null )
				return _forum.Name;

			return "Invalid forum/Forum not found!";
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
