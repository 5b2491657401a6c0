/*
 * Writes an Atom feed of recent board posts straight into the response stream, or an HTML notice
 * when Atom board feeds are switched off. The query string chooses one forum, one category or the
 * whole board, and the matching RSS library call returns the items for the current session. Each
 * item with a topic becomes an entry that links to its post, with either the full message or a
 * cut-down one as its summary. On any failure the partial XML is discarded and a 500 with the
 * error text is sent. The finally block always ends the response.
 */
using System;
using System.Xml;
using System.Xml.Xsl;

using SyleLix;
using SyleLix.Library;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;

namespace SyleLix.WebSite.ItemFeeds
{
	public class GenericATOM : SyleLix.WebSite.Classes.BaseWebForm	{

		private void Page_Load(object sender, System.EventArgs e)	{
			string notActive = "<p>I am sorry but this feed is not active at the present time.  \nPlease contact the <a href=\"mailto:" + Global.FeedWebMasterEmail + "?subject=Atom Feed Error\"> webmaster</a> if you believe this to be incorrect";
			// Both settings must hold: board-level feeds are on and the global feed type is Atom.
			// Otherwise the else branch returns the notice.
			if ((Global.ShowBoardLevelFeed && (Global.GlobalFeedType == FeedType.Atom))) {
				FeedCategory feedCategory;
				long forumID = GetFormValue("forumid", 0);
				long categoryID = GetFormValue("categoryid", 0);
				// Forum takes priority over category, and 0 means the value is absent. For
				// example, forumid=3&categoryid=7 gives Forum, categoryid=7 alone gives Category,
				// and neither gives Board.
				if ((forumID > 0)) 
					feedCategory = FeedCategory.Forum;
				else {
					if ((categoryID > 0)) 
						feedCategory = FeedCategory.Category;
					else 
						feedCategory = FeedCategory.Board;
				}
				UserSession userSession = GetSession();
				Response.Clear();
				Response.ContentType = "text/xml";
				try {
					try {
						int siteAt = Request.Url.AbsoluteUri.IndexOf(Global.URL, StringComparison.OrdinalIgnoreCase);
						string websiteURL = ((siteAt < 0 ? string.Empty : Request.Url.AbsoluteUri.Substring(0, siteAt)) + Global.URL);
						XmlTextWriter writer = new XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);
						writer.WriteStartDocument();
						writer.WriteStartElement("feed", "http://www.w3.org/2005/Atom");
						writer.WriteElementString("icon", (websiteURL + "/favicon.ico"));
						writer.WriteElementString("id", (websiteURL + "/ItemFeeds/Atom.aspx"));
						writer.WriteStartElement("link");
						writer.WriteAttributeString("href", (websiteURL + "/Index.aspx"));
						writer.WriteEndElement();
						writer.WriteElementString("title", (GetBoardTitle() + " Board Posts"));
						// The zzz specifier adds the server's UTC offset, such as +01:00, as Atom
						// timestamps need.
						writer.WriteElementString("updated", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz"));
						SyleLix.Library.ItemFeeds.RSS rss = new SyleLix.Library.ItemFeeds.RSS();
						Feeds items;
						switch (feedCategory) {
							case FeedCategory.Category:
								items = rss.GetCategoryPosts(userSession, categoryID, Global.MaximumFeedItems);
								break;
							case FeedCategory.Forum:
								items = rss.GetForumPosts(userSession, forumID, Global.MaximumFeedItems);
								break;
							default:
								items = rss.GetPosts(userSession, Global.MaximumFeedItems);
								break;
						}
						if ((items.Count > 0)) {
							foreach (Feed topicPost in items) {
								// Items whose Topic is null are skipped, since the link and title
								// both come from the topic.
								if (topicPost.Topic != null) {
									// The fragment #p plus the post ID points at the single post
									// inside the topic page, and the same URL serves as both the
									// entry id and its link.
									string url = websiteURL + "/ViewTopic.aspx?ID=" + topicPost.Topic.ID + "#p" + topicPost.Post.ID;
									writer.WriteStartElement("entry");
									writer.WriteElementString("id", url);
									writer.WriteStartElement("link");
									writer.WriteAttributeString("href", url );
									writer.WriteEndElement();
									writer.WriteElementString("title", topicPost.Topic.Subject);
									writer.WriteElementString("updated", topicPost.Posted.ToString("yyyy-MM-dd'T'HH:mm:sszzz"));
									writer.WriteStartElement("author");
									writer.WriteElementString("name", topicPost.UserName);
									writer.WriteEndElement();
									// The full message is used only when the global setting allows
									// it. Otherwise RetrieveMessageFragment shortens it.
									if (Global.IncludeFullMsgInFeed)
										writer.WriteElementString("summary", topicPost.Post.Message);
									else
										writer.WriteElementString("summary", RetrieveMessageFragment(topicPost.Post.Message));
									writer.WriteEndElement();
								}
							}
						}
						writer.Flush();
						writer.WriteEndElement();
						writer.WriteEndDocument();
						writer.Close();
					}
					catch (Exception ex) {
						// no half-written feed: the error alone, as a failure
						Response.Clear();
						Response.StatusCode = 500;
						Response.ContentType = "text/plain";
						Response.Write(ex.Message);
					}
				}
				finally {
					// Runs after both success and the error path, so nothing from the page
					// lifecycle is added after the feed or the error text.
					Response.End();
				}
			}
			else {
				Response.Clear();
				Response.ContentType = "text/html";
				Response.Write(notActive);
			}
		}

		/// <summary>
		/// Cuts a message longer than Global.MaxMessageFragmentLength at exactly that many
		/// characters and appends "...". A message of exactly that length or shorter is returned
		/// unchanged. For example, a limit of 10 turns "Hello wonderful world" into "Hello
		/// wond...".
		/// </summary>
		private string RetrieveMessageFragment(string fullMessage) {
			string msg;
			if ((fullMessage.Length > Global.MaxMessageFragmentLength)) {
				msg = (fullMessage.Substring(0, Global.MaxMessageFragmentLength) + "...");
			}
			else {
				msg = fullMessage;
			}
			return msg;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)	{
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
