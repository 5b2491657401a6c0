using System;
using System.Text.RegularExpressions;
using System.Xml;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 7: reading and writing the board over HTTP (forums, topics, posting, managing,
	/// subscriptions, search, feeds and help)
	/// </summary>
	public class ForumPageTests
	{
		#region Helpers
		/// <summary>
		/// Makes a category with a forum open to every user group
		/// </summary>
		static Forum NewForum()
		{
			Category category;
			return Db.NewForum(out category);
		}

		/// <summary>
		/// A topic started by a new member through the library
		/// </summary>
		static Topic NewTopic(Forum forum, string subject, string message)
		{
			string name;
			UserSession author = Db.NewMember(out name);
			// The topic is created through the author's own session, so that member's rights
			// apply.
			return Forum.Find(author, forum.ID).CreateTopic(Db.Ip, subject, message, false, true, true, true);
		}
		#endregion

		[Fact]
		public void MemberStartsTopicAfterPreviewFindsItListedAndDeletesIt()
		{
			Forum forum = NewForum();
			string name;
			UserSession session;
			Web web = Web.NewMember(out name, out session);
			web.Get("/ViewForum.aspx?ID=" + forum.ID);
			Assert.Contains("No Topics Exist", web.Html);

			web.Post("btnNewTopic");
			Assert.Contains("/PostTopic.aspx?id=" + forum.ID, web.Url.ToString());
			// A subject of one space counts as empty and is refused.
			web.Post("btnSubmit", "txtSubject", " ", "txtMessage", "No subject here");
			Assert.Contains("Subject must be at least 1 characters long", web.Html);

			string subject = Db.Unique("Topic");
			// The same fields go to preview and submit, so the posted topic matches the previewed
			// one.
			string[] fields = { "txtSubject", subject, "txtMessage", "Some [b]bold[/b] news :)", "cbShowSmilies", "on", "cbShowBBCode", "on" };
			web.Post("btnPreview", fields);
			Assert.Contains("Post Preview", web.Html);
			// Both boxes are posted as on, so BBCode and smilies are rendered in the preview.
			Assert.Contains("Some <b>bold</b> news <img src=\"http://127.0.0.1:8080/img/smilies/smile.png\"", web.Html);
			Assert.Contains(">" + name + "</", web.Html);

			web.Post("btnSubmit", fields);
			Assert.Contains("/ViewTopic.aspx", web.Url.ToString());
			Assert.Contains("Some <b>bold</b> news", web.Html);
			string topicPage = web.Url.PathAndQuery;
			web.Get("/ViewForum.aspx?ID=" + forum.ID);
			// Matches reads the text as a regex. Unique names hold only letters and hex digits, so
			// they match literally.
			Assert.Matches(subject + "</a> by " + name, web.Html);

			// deleting the only post takes the topic with it: back to the forum
			web.Get(topicPage);
			web.Post("btnDelete");
			web.Post("btnConfirmDelete");
			Assert.Contains("/ViewForum.aspx?id=" + forum.ID, web.Url.ToString());
			Assert.Contains("No Topics Exist", web.Html);
		}

		[Fact]
		public void MemberRepliesQuotesEditsAndDeletesWhileGuestsOnlyRead()
		{
			Forum forum = NewForum();
			Topic topic = NewTopic(forum, Db.Unique("Topic"), "Opening words");
			string censored = Db.Unique("darn");
			// The censor is added before the reply, so the rendered reply must already be
			// filtered.
			new SyleLix.Library.BOL.Admin(Db.Admin(), Db.BoardID).CensorAdd(censored, "****");
			string name;
			UserSession session;
			Web web = Web.NewMember(out name, out session);

			// reply with BBCode, a smilie and a censored word
			web.Get("/ViewTopic.aspx?ID=" + topic.ID);
			web.Post("btnReply");
			web.Post("btnSubmit", "txtMessage", "[u]Reply[/u] :lol: " + censored + " [url=http://example.com]site[/url] [url=tel:555]call[/url]",
				"cbShowSmilies", "on", "cbShowBBCode", "on");
			Assert.Contains("<u>Reply</u> <img src=\"http://127.0.0.1:8080/img/smilies/lol.png\"", web.Html);
			// The http link becomes an anchor, but the tel: link stays as the typed BBCode.
			Assert.Contains("<a href=\"http://example.com\" target=\"_blank\">site</a> [url=tel:555]call[/url]", web.Html);
			Assert.Contains(" ****", web.Html);
			Assert.DoesNotContain(censored, web.Html);

			// quote the opening post (the first Quote button)
			web.Post("btnQuote");
			Assert.Contains("quoteid=", web.Url.ToString());
			// The quote box is prefilled with the author's name, which Unique starts with "m".
			Assert.Matches(@"<textarea[^>]*>\[quote=m\w+\]\s*Opening words\s*\[/quote\]", web.Html);
			// The quote names someone other than the author, so the header must come from the tag.
			web.Post("btnSubmit", "txtMessage", "[quote=Someone]Opening words[/quote]Agreed", "cbShowBBCode", "on");
			Assert.Contains("<div class=\"Quote\"><div class=\"QuoteHeader\">Someone wrote:</div>Opening words</div>Agreed", web.Html);

			// edit the own reply (the first Edit button: the opening post is someone else's)
			web.Post("btnEdit");
			Assert.Contains("postid=", web.Url.ToString());
			web.Post("btnSubmit", "txtMessage", "Edited reply", "cbShowBBCode", "on");
			Assert.Contains("Edited reply<P><I>Last Edited:", web.Html);

			// delete it through DeletePost
			web.Post("btnDelete");
			Assert.Contains("/DeletePost.aspx?PostID=", web.Url.ToString());
			Assert.Contains("Edited reply", web.Html);
			string deletePage = web.Url.PathAndQuery;
			web.Post("btnConfirmDelete");
			Assert.Contains("/ViewTopic.aspx?ID=" + topic.ID, web.Url.ToString());
			Assert.DoesNotContain("Edited reply", web.Html);
			Assert.Contains("Agreed", web.Html);
			// Opening the delete page after the deletion reports the post as gone.
			Assert.Contains("Record not found", web.Get(deletePage));

			// a guest reads, but may not reply; a topic that isn't there shows NoPermissions
			Web guest = new Web();
			guest.Get("/ViewTopic.aspx?ID=" + topic.ID);
			Assert.Contains("Opening words", guest.Html);
			// Guests get a disabled Reply button and no Quote buttons at all.
			Assert.Matches("name=\"[^\"]*btnReply\"[^>]*disabled", guest.Html);
			Assert.DoesNotContain("btnQuote", guest.Html);
			// ID 0 matches no topic and is reported as a missing permission.
			guest.Get("/ViewTopic.aspx?ID=0");
			Assert.Contains("No Permission", guest.Html);
			Assert.Contains("Invalid Topic ID", guest.Html);
		}

		[Fact]
		public void ModeratorSticksClosesRenamesMovesAndDeletesTopic()
		{
			SyleLix.Library.BOL.Admin a = new SyleLix.Library.BOL.Admin(Db.Admin(), Db.BoardID);
			UserGroup moderators = a.UserGroupCreate(Db.Unique("Mods"), true);
			// The group gets only these four tasks.
			foreach (Task task in new Task[] { Task.TopicStick, Task.TopicClose, Task.TopicMove, Task.TopicDelete })
				a.UserGroupAssignTask(moderators, task);
			Forum forum = NewForum();
			Forum other = NewForum();
			Topic topic = NewTopic(forum, Db.Unique("Topic"), "Manage me");
			string name;
			UserSession session;
			Web web = Web.NewMember(out name, out session);
			// The member joins after its web login, so the pages must pick up rights gained after
			// login.
			moderators.UserAdd(Db.Admin(), session.UserDetails);

			web.Get("/ViewTopic.aspx?ID=" + topic.ID);
			web.Post("btnManageTopic");
			Assert.Contains("/ManageTopic.aspx?topicid=" + topic.ID, web.Url.ToString());
			string renamed = Db.Unique("Renamed");
			// One post sets sticky, closed, the new name and the target forum together.
			web.Post("btnUpdate", "cbSticky", "on", "cbClosed", "on", "edtTopicName", renamed, "lstForums", other.ID.ToString());
			Assert.Contains("/ViewTopic.aspx?id=" + topic.ID, web.Url.ToString());
			// The topic is read back through a fresh admin session, so the check sees the stored
			// row.
			Topic moved = Topic.Find(Db.Admin(), topic.ID);
			Assert.True(moved.Sticky && moved.Closed);
			Assert.Equal(renamed, moved.Subject);
			Assert.Equal(other.ID, moved.Forum.ID);
			web.Get("/ViewForum.aspx?ID=" + other.ID);
			// The forum list puts the locked and sticky icons before the link. The "?" is escaped
			// for the regex.
			Assert.Matches("postlocked.gif\" border=0><img src=\"[^\"]*/sticky.gif\" border=0> <a href=\"ViewTopic.aspx\\?id=" + topic.ID + "\">" + renamed, web.Html);

			// delete: nothing happens without the confirmation box
			web.Get("/ManageTopic.aspx?topicid=" + topic.ID);
			web.Post("btnDelete");
			Assert.Equal(renamed, Topic.Find(Db.Admin(), topic.ID).Subject);
			web.Post("btnDelete", "cbConfirmDelete", "on");
			Assert.Contains("/ViewForum.aspx?id=" + other.ID, web.Url.ToString());
			Assert.DoesNotContain(renamed, web.Html);
			// The row itself must be gone from the table, not just hidden.
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_TOPICS WHERE ID = @p0", topic.ID));
		}

		[Fact]
		public void MemberSubscribesAndUnsubscribesFromForumAndTopicHeaders()
		{
			Forum forum = NewForum();
			Topic topic = NewTopic(forum, Db.Unique("Topic"), "Watch me");
			string name;
			UserSession session;
			Web web = Web.NewMember(out name, out session);

			web.Get("/ViewForum.aspx?ID=" + forum.ID);
			web.Post("btnSubscribe");
			// The same button toggles, and its value shows the current state.
			Assert.Matches("btnSubscribe\" value=\"Unsubscribe\"", web.Html);
			Assert.True(session.UserDetails.SubScribedToForum(forum));
			web.Post("btnSubscribe");
			Assert.Matches("btnSubscribe\" value=\"Subscribe\"", web.Html);
			Assert.False(session.UserDetails.SubScribedToForum(forum));

			web.Get("/ViewTopic.aspx?ID=" + topic.ID);
			web.Post("btnSubscribe");
			Assert.Matches("btnSubscribe\" value=\"Unsubscribe\"", web.Html);
			Assert.True(topic.Subscribed(session.UserDetails));
			web.Post("btnSubscribe");
			Assert.Matches("btnSubscribe\" value=\"Subscribe\"", web.Html);
			Assert.False(topic.Subscribed(session.UserDetails));
		}

		[Fact]
		public void SearchByWordAuthorForumAndNewPosts()
		{
			Forum forum = NewForum();
			Forum other = NewForum();
			string name;
			UserSession session;
			Web web = Web.NewMember(out name, out session);
			string word = Db.Unique("word");
			string subject = Db.Unique("Topic");
			Forum.Find(session, forum.ID).CreateTopic(Db.Ip, subject, "Text with " + word + " inside", false, true, true, true);

			web.Get("/Search.aspx");
			web.Post("btnSearch", "txtSearch", word);
			Assert.Contains(">" + subject + "</a>", web.Html);
			// An empty search word with only an author must still find the topic.
			web.Post("btnSearch", "txtSearch", "", "txtAuthor", name);
			Assert.Contains(">" + subject + "</a>", web.Html);
			web.Post("btnSearch", "txtSearch", word, "cmbForum", forum.ID.ToString());
			Assert.Contains(">" + subject + "</a>", web.Html);
			// Limiting the search to the other forum must leave the topic out.
			web.Post("btnSearch", "txtSearch", word, "cmbForum", other.ID.ToString());
			Assert.DoesNotContain(">" + subject + "</a>", web.Html);
			Assert.Contains("Your search returned no results", web.Html);

			web.Get("/Search.aspx?type=Posts&UserID=" + session.UserDetails.ID);
			Assert.Contains(">" + subject + "</a>", web.Html);

			// new posts since the previous visit: the member's last page view long ago, another member's topic, a new login
			Db.Scalar("UPDATE DNFBB_USERS SET LAST_VISIT = '2000-01-02 03:04:05' WHERE ID = @p0", session.UserDetails.ID);
			// NewTopic makes a different member the author, so the topic is someone else's post.
			Topic fresh = NewTopic(forum, Db.Unique("Fresh"), "Brand new");
			// A fresh login picks up the changed last visit.
			web = new Web().Login(name, Db.MailedPassword(name + "@example.com"));
			Assert.Contains("Last Logged In: Sun, 02 Jan 2000 03:04:05 GMT", web.Html);
			web.Get("/Search.aspx?type=NewPosts");
			Assert.Contains(">" + fresh.Subject + "</a>", web.Html);

			// a member of no group may not search: the page says so, not "no results"
			Db.Scalar("DELETE FROM DNFBB_USERTOUSERGROUPS WHERE USER_ID = @p0", session.UserDetails.ID);
			web = new Web().Login(name, Db.MailedPassword(name + "@example.com"));
			web.Get("/Search.aspx");
			web.Post("btnSearch", "txtSearch", word);
			Assert.Contains("User does not have rights for task", web.Html);
			Assert.DoesNotContain("Your search returned no results", web.Html);
		}

		[Fact]
		public void NamesSubjectsAndProfilesShowAsTypedOnEveryPage()
		{
			// a member whose name, location, homepage and avatar hold characters that HTML reads, and a topic alike
			Forum forum = NewForum();
			// The name and subject hold &, < and >, so any unencoded output shows up in the
			// raw-text checks below.
			string name = Db.Unique("R&D<") + ">", email = Db.Unique("e") + "@example.com";
			Db.Guest().UserCreate(name, email, "Real", "Here", "", Db.Ip);
			string password = Db.MailedPassword(email);
			UserSession session = Db.Login(name, password);
			// new DateTime(1, 1, 1) equals DateTime.MinValue. The homepage has no scheme, so it
			// must not become a link.
			session.UserDetails.UpdateGeneralOptions(email, "Real", new DateTime(1, 1, 1), "www.example.com", "my avatar.png", "Up & Down", false);
			string subject = Db.Unique("Q&A <") + ">";
			Topic topic = Forum.Find(session, forum.ID).CreateTopic(Db.Ip, subject, "Hello", false, true, true, true);
			string shownName = System.Web.HttpUtility.HtmlEncode(name), shownSubject = System.Web.HttpUtility.HtmlEncode(subject);

			Web web = new Web().Login(name, password);
			web.Get("/ViewTopic.aspx?ID=" + topic.ID);
			Assert.Contains("Logged in as: <B>" + shownName, web.Html);
			Assert.Contains("<B>" + shownSubject + "</B>", web.Html);
			Assert.Contains(">" + shownName + "</A>", web.Html);
			Assert.Contains("Location: Up &amp; Down", web.Html);
			// The avatar appears exactly once, as the img source, with its space left as typed.
			Assert.Single(Regex.Matches(web.Html, "my avatar.png"));
			Assert.Contains("src=\"my avatar.png\"", web.Html);
			Assert.DoesNotContain("href=\"www.example.com\"", web.Html);
			Assert.DoesNotContain(name, web.Html);
			Assert.DoesNotContain(subject, web.Html);

			// the index (last poster, newest and online users), the search results and the delete page
			Assert.Contains(shownName, web.Get("/Index.aspx"));
			Assert.DoesNotContain(name, web.Html);
			web.Get("/Search.aspx");
			web.Post("btnSearch", "txtSearch", "", "txtAuthor", name);
			Assert.Contains(shownSubject, web.Html);
			Assert.DoesNotContain(subject, web.Html);
			Assert.DoesNotContain("<B>" + name, web.Html);
			web.Get("/ViewTopic.aspx?ID=" + topic.ID);
			web.Post("btnDelete");
			Assert.Contains("/DeletePost.aspx", web.Url.ToString());
			Assert.Contains(shownSubject, web.Html);
			Assert.DoesNotContain(subject, web.Html);
			Assert.DoesNotContain(name, web.Html);

			// the profile shows an address that is not a web address as text
			web.Get("/Users/ViewProfile.aspx?userid=" + session.UserDetails.ID);
			Assert.Contains(">www.example.com<", web.Html);
			Assert.DoesNotContain("href=\"www.example.com\"", web.Html);
		}

		[Fact]
		public void FeedsOfBoardCategoryAndForumAreWellFormedOrSayTheyAreOff()
		{
			// The feed settings are saved here and restored in the finally, since all tests share
			// one board.
			Options opt = new Options();
			string[] keys = { "Feed Type", "Show Board Level Feed", "Show Category Level Feeds", "Show Forum Level Feeds",
				"Include Full Message In Feed", "Maximum Feed Fragment Length", "Maximum Feed Items", "Web Master Email" };
			string[] saved = new string[keys.Length];
			for (int i = 0; i < keys.Length; i++)
				saved[i] = opt.GetBoardSettings(Db.BoardID, "Board", keys[i], "");
			// The admin web session is made before the try, so the finally can post through it.
			Web admin = new Web().Login("admin", "admin");
			try
			{
				Category category;
				Forum forum = Db.NewForum(out category);
				string subject = Db.Unique("Feed");
				NewTopic(forum, subject, "Feed me & <escape> me");
				string[] queries = { "", "?categoryid=" + category.ID, "?forumid=" + forum.ID };

				SetFeeds(admin, "RSS", true, true, true, false, "200", "10", "admin@example.com");
				foreach (string q in queries)
				{
					XmlDocument rss = new XmlDocument();
					// LoadXml throws on malformed XML, so each load also checks that the message's
					// & and < were escaped.
					rss.LoadXml(new Web().Get("/ItemFeeds/RSS.aspx" + q));
					Assert.Equal(subject, rss.SelectSingleNode("/rss/channel/item/title").InnerText);
				}

				SetFeeds(admin, "Atom", true, true, true, false, "200", "10", "admin@example.com");
				foreach (string q in queries)
				{
					XmlDocument atom = new XmlDocument();
					atom.LoadXml(new Web().Get("/ItemFeeds/Atom.aspx" + q));
					XmlNamespaceManager ns = new XmlNamespaceManager(atom.NameTable);
					ns.AddNamespace("a", "http://www.w3.org/2005/Atom");
					Assert.Equal(subject, atom.SelectSingleNode("/a:feed/a:entry/a:title", ns).InnerText);
					// The updated time must carry a numeric offset after the seconds.
					Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d[+-]\d\d:\d\d$", atom.SelectSingleNode("/a:feed/a:entry/a:updated", ns).InnerText);
				}
				// The forum page links to its own feed.
				Assert.Contains("forumid=" + forum.ID, new Web().Get("/ViewForum.aspx?ID=" + forum.ID));

				SetFeeds(admin, "None", false, false, false, false, "200", "10", "admin@example.com");
				Assert.Contains("this feed is not active", new Web().Get("/ItemFeeds/RSS.aspx"));
				Assert.Contains("this feed is not active", new Web().Get("/ItemFeeds/Atom.aspx?forumid=" + forum.ID));
			}
			finally
			{
				// The stored flags are "T" when on. A stored type other than RSS or Atom is posted
				// back as None.
				UserSession session = Db.Admin();
				for (int i = 0; i < keys.Length; i++)
					opt.SetBoardSettings(session, "Board", keys[i], saved[i]);
				// the admin page reloads the site's cached settings
				SetFeeds(admin, saved[0] == "RSS" || saved[0] == "Atom" ? saved[0] : "None", saved[1] == "T", saved[2] == "T", saved[3] == "T", saved[4] == "T", saved[5], saved[6], saved[7]);
			}
		}

		/// <summary>
		/// Sets the feed type and the three feed levels through the admin page, which reloads the site's settings
		/// </summary>
		static void SetFeeds(Web admin, string type, bool board, bool category, bool forum, bool fullMessage, string fragment, string items, string email)
		{
			// Boxes are sent only when on, since an unchecked box is absent from a form post.
			System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string> {
				"lstFeedType", type, "txtMessageFragmentLength", fragment, "txtNumberOfFeedItems", items, "txtFeedWebAdmin", email };
			bool[] on = { board, category, forum, fullMessage };
			string[] boxes = { "cbShowBoardFeed", "cbShowCategoryFeed", "cbShowForumFeeds", "cbIncludeFullMsgInFeed" };
			for (int i = 0; i < boxes.Length; i++)
				if (on[i])
					fields.AddRange(new string[] { boxes[i], "on" });
			// the feed type posts back first (AutoPostBack), which enables the boxes of the other fields
			admin.Get("/Admin/EditFeeds.aspx");
			admin.Post(null, "lstFeedType", type);
			admin.Post("btnUpdateFeeds", fields.ToArray());
		}

		[Fact]
		public void HelpShowsFormattingAndSmilies()
		{
			string html = new Web().Get("/Help/Index.aspx");
			Assert.Contains("[b]Bold text[/b] produces <b>Bold text</b>", html);
			Assert.Contains("<div class=\"Quote\"><div class=\"QuoteHeader\">Fred wrote:</div>", html);
			Assert.Contains("[code=sql]", html);
			Assert.Contains("<p>The address may not contain spaces.</p>", html);
			Assert.DoesNotContain("any other scheme", html);
			Assert.Contains(":banana: produces <IMG SRC=\"http://127.0.0.1:8080/img/smilies/banana.gif\"", html);
			Assert.Contains(":) and :-) produces <IMG SRC=\"http://127.0.0.1:8080/img/smilies/smile.png\"", html);
		}
	}
}
