using System.Text.RegularExpressions;
using System.Threading;
using SyleLix.Library.BOL;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 5: the board index, the error page and the message page over HTTP
	/// </summary>
	public class IndexPageTests
	{
		#region Helpers
		/// <summary>
		/// Makes a category with one forum open to every user group, holding one topic
		/// </summary>
		static string NewForumWithTopic()
		{
			Category category;
			Forum forum = Db.NewForum(out category);
			forum.CreateTopic(Db.Ip, "Hello", "First post", false, true, true, true);
			return forum.Name;
		}

		/// <summary>
		/// The index row of the forum, from its name to the end of the row
		/// </summary>
		static string Row(string html, string forumName)
		{
			// The lookahead keeps the match from starting in an earlier row, and the lazy tail
			// ends it at this row's own closing tag; Singleline lets "." cross newlines.
			return Regex.Match(html, "<tr>(?:(?!</tr>).)*" + forumName + ".*?</tr>", RegexOptions.Singleline).Value;
		}
		#endregion

		[Fact]
		public void GuestSeesTitleForumCountsAndStatistics()
		{
			string forum = NewForumWithTopic();
			string html = new Web().Get("/");
			Assert.Contains("SyleLix", html);
			// forum link, then its topic and post counts
			Assert.Matches(forum + "</a></b><br>[^<]*</td>\\s*<td[^>]*>1</td>\\s*<td[^>]*>1</td>", html);
			// The request itself comes as a guest, so at least one guest is online.
			Assert.Matches("Guests Online: [1-9]", html);
		}

		[Fact]
		public void MarkAllAsReadLeavesNoNewPosts()
		{
			string member;
			UserSession session;
			Web web = Web.NewMember(out member, out session);
			// Waits past a second so the topic is posted after the member's login, which is what
			// makes it show as new to them.
			Thread.Sleep(1100);
			string forum = NewForumWithTopic();
			Assert.Contains("/newforumposts.gif", Row(web.Get("/Index.aspx"), forum));
			string html = web.Get("/Index.aspx?Action=MarkAsRead");
			Assert.Contains("/nonewforumposts.gif", Row(html, forum));
			Assert.DoesNotContain("/newforumposts.gif", html);
		}

		[Fact]
		public void ErrorAndMsgPagesShowWhatTheyAreGiven()
		{
			Web web = new Web();
			web.Get("/Error.aspx?Error=" + System.Uri.EscapeDataString("Board <b>gone</b>"));
			// The text comes back HTML-encoded, not as markup.
			Assert.Contains("Board &lt;b&gt;gone&lt;/b&gt;", web.Html);
			web.Get("/Msg.aspx?Title=Saved&Message=" + System.Uri.EscapeDataString("Your changes were saved"));
			Assert.Contains(">Saved</td>", web.Html);
			Assert.Contains(">Your changes were saved</td>", web.Html);
		}
	}
}
