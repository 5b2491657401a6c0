/*
 * Writes an RSS 2.0 feed of recent board posts into the response when RSS board feeds are enabled,
 * and an HTML notice otherwise. The scope (forum, category or whole board) comes from the query
 * string and is passed to the RSS library with the current session and the item limit. A channel
 * header is followed by one item per post that has a topic. Each item's description passes through
 * ProcessMessage and then, unless full messages are allowed, through RetrieveMessageFragment.
 * Errors replace the output with a 500 text response, and the finally block always ends the
 * response.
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
	public class GenericRSS : SyleLix.WebSite.Classes.BaseWebForm	{

		private void Page_Load(object sender, System.EventArgs e)	{
			string notActive = "<p>I am sorry but this feed is not active at the present time.  \nPlease contact the <a href=\"mailto:" + Global.FeedWebMasterEmail + "?subject=RSS Feed Error\"> webmaster</a> if you believe this to be incorrect";
			// This page only serves when the global feed type is RSS, so it and the Atom page
			// never both produce a feed.
			if ((Global.ShowBoardLevelFeed && (Global.GlobalFeedType == FeedType.RSS))) {
				FeedCategory feedCategory;
				long forumID = GetFormValue("forumid", 0);
				long categoryID = GetFormValue("categoryid", 0);
				// forumid wins over categoryid when both are above 0. When both are 0 the whole
				// board is used.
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
						XmlTextWriter writer = new XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);
						writer.WriteStartDocument();
						writer.WriteStartElement("rss");
						writer.WriteAttributeString("version", "2.0" );
						// The absolute site root is the request URI up to the first match of
						// Global.URL, ignoring case, plus Global.URL. If there is no match it
						// falls back to Global.URL alone.
						int siteAt = Request.Url.AbsoluteUri.IndexOf(Global.URL, StringComparison.OrdinalIgnoreCase);
						string websiteURL = ((siteAt < 0 ? string.Empty : Request.Url.AbsoluteUri.Substring(0, siteAt)) + Global.URL);
						writer.WriteStartElement("channel");
						writer.WriteElementString("title", (GetBoardTitle() + " Board Posts"));
						writer.WriteElementString("link", websiteURL + "/Index.aspx");
						writer.WriteElementString("description", "The latest posts to the dnfbb Board.");
						writer.WriteElementString("language", "en-gb");
						writer.WriteElementString("webMaster", Global.FeedWebMasterEmail);
						writer.WriteElementString("copyright", "(c) 2005 - 2006. dnfBB Team. All rights reserved.");
						writer.WriteElementString("docs", "http://blogs.law.harvard.edu/tech/rss");
						// "r" is the RFC 1123 pattern that RSS 2.0 dates use. The pubDate of each
						// item uses the same pattern.
						writer.WriteElementString("lastBuildDate", DateTime.Now.ToString("r"));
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

						string msg;
						string link;
						if ((items.Count > 0)) {
							foreach (Feed topicPost in items) {
								if (topicPost.Topic != null) {
									writer.WriteStartElement("item");
									writer.WriteElementString("title", topicPost.Topic.Subject);
									msg = topicPost.Post.Message;
									// ProcessMessage returns its input unchanged, so the
									// description carries the stored message text.
									msg = ProcessMessage(msg);
									if (Global.IncludeFullMsgInFeed) 
										writer.WriteElementString("description", msg);
									else 
										writer.WriteElementString("description", RetrieveMessageFragment(msg));
									// The post anchor makes each link unique per post, which is
									// why the same string is reused as the guid.
									link = websiteURL + "/ViewTopic.aspx?ID=" + topicPost.Topic.ID + "#p" + topicPost.Post.ID;
									writer.WriteElementString("link", link);
									writer.WriteElementString("pubDate", topicPost.Posted.ToString("r"));
									writer.WriteElementString("guid", link);
									writer.WriteElementString("author", topicPost.UserName);
									writer.WriteEndElement();
								}
							}
						}
						// The first call closes channel and the second closes rss; they must come
						// before WriteEndDocument.
						writer.WriteEndElement();
						writer.WriteEndElement();
						writer.WriteEndDocument();
						writer.Flush();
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
					Response.End();
				}
			}
			else {
				Response.Clear();
				Response.ContentType = "text/html";
				Response.Write(notActive);
			}
		}
		private string ProcessMessage(string Message) {
			return Message;
		}

		/// <summary>
		/// Shortens a long message so it ends at a word break. It first cuts the message to
		/// Global.MaxMessageFragmentLength. It then removes characters from the end one at a time,
		/// stopping after it removes the first space it reaches, and removes at most 20 characters.
		/// For example, a limit of 12 turns "The quick brown fox" into "The quick br". Removing r,
		/// b and then the space gives "The quick", which is returned as "The quick...".
		/// </summary>
		private string RetrieveMessageFragment(string fullMessage) {
			string msg;
			if ((fullMessage.Length > Global.MaxMessageFragmentLength)) {
				msg = fullMessage.Substring(0, Global.MaxMessageFragmentLength);
				bool spaceFound = false;
				for (int i = 0; i < 20; i ++) {
					spaceFound = msg.Substring((msg.Length - 1), 1) == " ";
					msg = msg.Substring(0, (msg.Length  - 1));
					if (spaceFound)
						break;
				}
				msg += "...";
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
