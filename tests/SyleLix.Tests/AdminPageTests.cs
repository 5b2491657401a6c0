using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 8: the administration pages, used over HTTP as the seed's administrator uses them
	/// </summary>
	public class AdminPageTests
	{
		/// <summary>
		/// Each call logs in anew and returns a separate session.
		/// </summary>
		static Web Admin()
		{
			return new Web().Login("admin", "admin");
		}

		/// <summary>
		/// Full name of the button in the grid row that shows the text
		/// </summary>
		static string RowButton(Web w, string text)
		{
			// The tempered pattern cannot cross a </tr>, so the match stays inside the single row
			// that holds the text. The first name attribute in that row is taken.
			Match row = Regex.Match(w.Html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(text) + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
			Assert.True(row.Success, "no row with " + text);
			return Regex.Match(row.Value, "name=\"([^\"]*)\"").Groups[1].Value;
		}

		static string Id(Web w)
		{
			// The ID is read from the query string of the page reached after the last request.
			return Regex.Match(w.Url.Query, "[?&]ID=(\\d+)").Groups[1].Value;
		}

		/// <summary>
		/// Each call registers and logs in a fresh member.
		/// </summary>
		static Web Member()
		{
			string name;
			SyleLix.Library.BOL.UserSession session;
			return Web.NewMember(out name, out session);
		}

		[Fact]
		public void HomeShowsBoardAndStandInVersions()
		{
			Web w = Admin();
			Assert.Contains("/Admin/Default.aspx\"", w.Get("/Index.aspx"));
			w.Get("/Admin/Default.aspx");
			Assert.Contains("This Board: 1.1", w.Html);
			Assert.Contains("Latest Stable Version 1.1", w.Html);
			Assert.Contains("A new beta version is available: Version 1.2 Beta", w.Html);
			Assert.Contains("/Admin/EditFeeds.aspx", w.Html);
		}

		[Fact]
		public void MemberIsSentToNoPermission()
		{
			Web w = Member();
			// Each administration page must redirect a member to NoPermission.aspx.
			foreach (string page in new[] { "/Admin/Default.aspx", "/Admin/EditCategories.aspx", "/Admin/EditRank.aspx?ID=1" })
			{
				w.Get(page);
				Assert.EndsWith("/Users/NoPermission.aspx", w.Url.AbsolutePath);
			}
		}

		[Fact]
		public void CategoryIsCreatedEditedAndDeleted()
		{
			Web w = Admin();
			w.Get("/Admin/EditCategories.aspx");
			// An empty name must be rejected with a message and must not create a category.
			w.Post("btnCreateCategory", "txtName", "", "txtPosition", "1");
			Assert.Contains("Name is invalid", w.Html);

			string name = Db.Unique("c");
			w.Post("btnCreateCategory", "txtName", name, "txtPosition", "5");
			string id = Id(w);
			Assert.EndsWith("/Admin/EditCategory.aspx", w.Url.AbsolutePath);
			w.Post("btnUpdate", "txtCatName", name + "r", "txtCatPos", "7");
			Assert.Equal(name + "r/7", Db.Scalar("SELECT CONCAT(NAME,'/',POSITION) FROM DNFBB_CATEGORIES WHERE ID=@p0", id));

			// Without cbConfirmDelete the category must still exist afterwards.
			w.Post("btnDeleteCategory", "txtCatName", name + "r", "txtCatPos", "7");
			Assert.Equal("1", Db.Scalar("SELECT COUNT(*) FROM DNFBB_CATEGORIES WHERE ID=@p0", id));
			w.Post("btnDeleteCategory", "cbConfirmDelete", "on", "txtCatName", name + "r", "txtCatPos", "7");
			Assert.EndsWith("/Admin/EditCategories.aspx", w.Url.AbsolutePath);
			Assert.DoesNotContain(name, w.Html);
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_CATEGORIES WHERE ID=@p0", id));
		}

		[Fact]
		public void ForumIsEditedAndShownToItsGroupsOnly()
		{
			Web w = Admin();
			string[] cats = new string[2];
			for (int i = 0; i < 2; i++)
			{
				w.Get("/Admin/EditCategories.aspx");
				w.Post("btnCreateCategory", "txtName", Db.Unique("c"), "txtPosition", "0");
				cats[i] = Id(w);
			}
			string forum = Db.Unique("f");
			w.Post("btnCreateForum", "txtName", forum, "txtPosition", "0");
			string id = Id(w);
			Assert.EndsWith("/Admin/EditForum.aspx", w.Url.AbsolutePath);

			w.Post("btnUpdate", "txtForumName", forum + "e", "txtForumDesc", "About " + forum, "txtURL", "http://example.com/" + forum,
				"txtForumPos", "3", "lstCategory", cats[0]);
			Assert.Equal(forum + "e/About " + forum + "/http://example.com/" + forum + "/3/" + cats[0],
				Db.Scalar("SELECT CONCAT(NAME,'/',DESCRIPTION,'/',REDIRECT_URL,'/',POSITION,'/',CATEGORY_ID) FROM DNFBB_FORUMS WHERE ID=@p0", id));

			// Members (group 2) see it only while it is assigned to them
			w.Get("/Admin/EditForum.aspx?CategoryID=" + cats[0] + "&ID=" + id);
			w.Post("btnAssingGroup", "lstUnassignedGroups", "2");
			Assert.Contains(forum + "e", Member().Get("/Index.aspx"));
			w.Post("btnUnassingGroup", "lstAssignedGroups", "2");
			Assert.DoesNotContain(forum + "e", Member().Get("/Index.aspx"));

			w.Post("btnDeleteCategory", "cbConfirmDelete", "on");
			Assert.EndsWith("/Admin/EditCategory.aspx", w.Url.AbsolutePath);
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_FORUMS WHERE ID=@p0", id));
			foreach (string cat in cats)
			{
				w.Get("/Admin/EditCategory.aspx?ID=" + cat);
				w.Post("btnDeleteCategory", "cbConfirmDelete", "on");
			}
		}

		[Fact]
		public void UserGroupGivesItsMembersTheRights()
		{
			Web w = Admin();
			string name = Db.Unique("g");
			w.Get("/Admin/EditUserGroups.aspx");
			w.Post("btnCreate", "txtUserGroupName", name);
			string id = Id(w);
			w.Post("btnUpdate", "txtUserGroupName", name + "r", "cbActive", "on");
			Assert.Equal(name + "r/T", Db.Scalar("SELECT CONCAT(TITLE,'/',GROUP_ACTIVE) FROM DNFBB_USERGROUPS WHERE ID=@p0", id));
			// The group is made a default only while the new member is created. The finally block
			// removes it again, so members created elsewhere do not join the group.
			w.Post("btnAssignGroup", "lstUnassignedPerms", "1500001");

			w.Get("/Admin/EditDefaultUserGroups.aspx");
			w.Post("btnAssignGroup", "lstUserGroups", id);
			string member;
			try
			{
				Db.NewMember(out member);
			}
			finally
			{
				w.Post("btnUnassignGroup", "lstDefUserGroups", id);
			}
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_DEFAULTUSERGROUPS WHERE USERGROUP_ID=@p0", id));
			string password = Db.MailedPassword(member + "@example.com");
			Assert.True(Db.Login(member, password).UserDetails.PermTopicStick == SyleLix.Library.Enums.PermissionResult.UserHasRights);

			w.Get("/Admin/EditUserGroup.aspx?ID=" + id);
			w.Post("btnUnassignGroup", "lstAssignedPerms", "1500001");
			Assert.False(Db.Login(member, password).UserDetails.PermTopicStick == SyleLix.Library.Enums.PermissionResult.UserHasRights);
			// Posting without cbActive unticks it, so GROUP_ACTIVE must become F.
			w.Post("btnUpdate", "txtUserGroupName", name + "r");
			Assert.Equal("F", Db.Scalar("SELECT GROUP_ACTIVE FROM DNFBB_USERGROUPS WHERE ID=@p0", id));

			// delete: nothing happens without the confirmation box
			w.Post("btnDelete", "txtUserGroupName", name + "r");
			Assert.Equal("1", Db.Scalar("SELECT COUNT(*) FROM DNFBB_USERGROUPS WHERE ID=@p0", id));
			w.Post("btnDelete", "txtUserGroupName", name + "r", "cbConfirmDelete", "on");
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_USERGROUPS WHERE ID=@p0", id));
		}

		[Fact]
		public void RanksAreCreatedEditedAndDeleted()
		{
			Web w = Admin();
			string name = Db.Unique("r");
			// A random minimum between 1000 and 29999 keeps this rank from clashing with existing
			// ones. The second create reuses it to hit the uniqueness rule.
			int min = new Random().Next(1000, 30000);
			string posts = min.ToString(), posts2 = (min + 1).ToString();
			w.Get("/Admin/EditRanks.aspx");
			w.Post("btnCreateForum", "txtName", name, "txtPosition", posts);
			w.Post("btnCreateForum", "txtName", name + "2", "txtPosition", posts);
			Assert.Contains("Ranks must have a unique value for Minimum Posts", w.Html);
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_RANKS WHERE RANK_NAME=@p0", name + "2"));

			w.Post(RowButton(w, name));
			string id = Id(w);
			w.Post("btnUpdate", "txtRankName", name + "e", "txtMinPosts", posts2);
			Assert.Equal(name + "e/" + posts2, Db.Scalar("SELECT CONCAT(RANK_NAME,'/',MIN_POSTS) FROM DNFBB_RANKS WHERE ID=@p0", id));
			w.Post("btnDelete", "cbConfirmDelete", "on", "txtRankName", name + "e", "txtMinPosts", posts2);
			Assert.EndsWith("/Admin/EditRanks.aspx", w.Url.AbsolutePath);
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_RANKS WHERE ID=@p0", id));
		}

		/// <summary>
		/// The values the form's inputs hold now (as a browser would post them), with changes
		/// by the end of their ids; a null value leaves the field out (unticks a check box)
		/// </summary>
		static string[] Form(Web w, params string[] changes)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(w.Html, "<input[^>]*type=\"(text|checkbox)\"[^>]*>"))
				if (m.Groups[1].Value == "text" || m.Value.Contains("checked"))
					form[Attr(m.Value, "name")] = m.Groups[1].Value == "text" ? HttpUtility.HtmlDecode(Attr(m.Value, "value")) : "on";
			foreach (Match m in Regex.Matches(w.Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>"))
				form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
			foreach (Match m in Regex.Matches(w.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>.*?selected=\"selected\"[^>]*value=\"([^\"]*)\"", RegexOptions.Singleline))
				form[m.Groups[1].Value] = m.Groups[2].Value;
			// Changes come in name/value pairs. Each name is resolved by w.Field, and a null value
			// removes the field.
			for (int i = 0; i < changes.Length; i += 2)
			{
				form.Remove(w.Field(changes[i]));
				if (changes[i + 1] != null)
					form[w.Field(changes[i])] = changes[i + 1];
			}
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, string> kv in form)
			{
				list.Add(kv.Key);
				list.Add(kv.Value);
			}
			return list.ToArray();
		}

		static string Attr(string tag, string name)
		{
			return Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"").Groups[1].Value;
		}

		[Fact]
		public void SettingsShowOnTheSiteAtOnce()
		{
			Web w = Admin();
			string title = Db.Unique("Board ");
			string text = Db.Unique("News ");
			w.Get("/Admin/EditSettings.aspx");
			// The settings are saved before the changes and restored in finally. The final
			// assertion checks that the page matches the saved values again.
			string[] saved = Form(w);
			try
			{
				w.Post("btnUpdateGeneralSettings", Form(w, "txtBoardTitle", title, "txtLoginDays", "12",
					"cbAllowAvatars", null, "cbRequirePostValidation", "on"));
				w.Post("btnUpdateCookies", Form(w, "txtCookieUserName", "AdmUser", "txtCookiePassword", "AdmPass"));
				w.Post("btnUpdateAnnouncements", Form(w, "cbShowAnnouncement", "on", "cbGlobalAnnouncement", "on", "txtAnnouncement", text));
				w.Get("/Admin/EditSettings.aspx");
				Assert.Contains("value=\"12\"", w.Html);
				Assert.DoesNotContain("cbAllowAvatars", string.Join(",", Form(w)));
				Assert.Contains("cbRequirePostValidation", string.Join(",", Form(w)));
				w.Get("/Admin/Default.aspx");
				Assert.Contains(title, w.Html);
				Assert.Contains(text, w.Html);
				// A fresh login must receive a cookie under the new user-name setting.
				Assert.NotNull(Admin().Cookies.GetCookies(new Uri(Web.Root))["AdmUser"]);
			}
			finally
			{
				w.Get("/Admin/EditSettings.aspx");
				w.Post("btnUpdateGeneralSettings", saved);
				w.Post("btnUpdateCookies", saved);
				w.Post("btnUpdateAnnouncements", saved);
			}
			w.Get("/Admin/EditSettings.aspx");
			Assert.Equal(string.Join(",", saved), string.Join(",", Form(w)));
		}

		[Fact]
		public void FeedSettingsChangeTheFeedLinks()
		{
			Web w = Admin();
			w.Get("/Admin/EditFeeds.aspx");
			string[] saved = Form(w);
			try
			{
				// This posts with no button, so only the feed type changes before the update is
				// sent.
				w.Post(null, "lstFeedType", "Atom");
				w.Post("btnUpdateFeeds", Form(w, "cbShowBoardFeed", "on", "cbShowForumFeeds", "on"));
				Assert.Contains("/ItemFeeds/Atom.aspx", w.Get("/Index.aspx"));
				Assert.DoesNotContain("/ItemFeeds/RSS.aspx", w.Html);
				w.Get("/Admin/EditFeeds.aspx");
				// The first option is posted, after which the index must show no feed links.
				w.Post("btnUpdateFeeds", Form(w, "lstFeedType", Regex.Match(w.Html, "<option[^>]*value=\"([^\"]*)\"").Groups[1].Value));
				Assert.DoesNotContain("/ItemFeeds/", w.Get("/Index.aspx"));
			}
			finally
			{
				w.Get("/Admin/EditFeeds.aspx");
				w.Post(null, saved);
				w.Post("btnUpdateFeeds", saved);
			}
			w.Get("/Admin/EditFeeds.aspx");
			Assert.Equal(string.Join(",", saved), string.Join(",", Form(w)));
		}
	}
}
