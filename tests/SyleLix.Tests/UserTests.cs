using System;
using System.Linq;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.ItemFeeds;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 4: registration, password reminder, member changes, member search, statistics and feeds
	/// </summary>
	public class UserTests
	{
		/// <summary>
		/// A category with one forum (assigned to Members and Administrators) and a topic opened by the admin
		/// </summary>
		internal static Topic NewTopic(string message, out Category category, out Forum forum)
		{
			Admin admin = new Admin(AdminTests.AdminSession, Db.BoardID);
			string name = Db.Unique("f");
			category = admin.CategoryCreate(Db.BoardID, name, 0);
			forum = admin.ForumCreate(category, name, 0);
			// Groups 2 and 3 only, so guests cannot read the forum; the feed test relies on this.
			admin.ForumUserGroupAdd(forum, admin.UserGroups.IndexOf(2));
			admin.ForumUserGroupAdd(forum, admin.UserGroups.IndexOf(3));
			// Created through the forum ForumCreate returned, so the posts are the admin's, as the
			// feed test checks.
			return forum.CreateTopic(Db.Ip, name, message, false, true, true, true);
		}

		[Fact]
		public void RegistrationMailsPasswordAndRefusesUsedEmailOrName()
		{
			string name;
			UserSession member = Db.NewMember(out name);
			Assert.True(member.IsLoggedIn);
			Assert.Equal(name, member.UserDetails.UserName);
			Assert.Contains(member.UserDetails.UserGroupsAssigned().Cast<UserGroup>(), g => g.Title == "Members");
			// Newest mail to the address, by descending id.
			string body = Db.Scalar("SELECT BODY FROM DNFBB_MAIL_OUTBOX WHERE MAIL_TO = @p0 ORDER BY ID DESC LIMIT 1", name + "@example.com");
			Assert.Matches("[Vv]erification code:\\s*\\S+", body);

			Exception e = Assert.ThrowsAny<Exception>(() => Db.Guest().UserCreate(Db.Unique("m"), name + "@example.com", "x", "", "", Db.Ip));
			Assert.Equal("This email address has already been used by another member within the forum", e.Message);
			e = Assert.ThrowsAny<Exception>(() => Db.Guest().UserCreate(name, Db.Unique("e") + "@example.com", "x", "", "", Db.Ip));
			Assert.Contains("Username already exists", e.Message);
		}

		[Fact]
		public void PasswordReminderMailsNewPasswordForKnownEmailOnly()
		{
			string name;
			Db.NewMember(out name);
			string oldPassword = Db.MailedPassword(name + "@example.com");
			UserSession.SendPasswordReminder(Db.BoardID, name + "@example.com");
			string newPassword = Db.MailedPassword(name + "@example.com");
			Assert.NotEqual(oldPassword, newPassword);
			Assert.True(Db.Login(name, newPassword).IsLoggedIn);
			// The reminder replaces the password, so the old one stops working.
			Assert.ThrowsAny<Exception>(() => Db.Login(name, oldPassword));

			Exception e = Assert.ThrowsAny<Exception>(() => UserSession.SendPasswordReminder(Db.BoardID, Db.Unique("no") + "@example.com"));
			Assert.Equal("Invalid EMail Address", e.Message);
		}

		[Fact]
		public void MemberChangesReadBackAfterNewLogin()
		{
			string name;
			UserSession member = Db.NewMember(out name);
			User me = member.UserDetails;
			string newName = Db.Unique("n");
			string email = newName + "@example.com";
			me.ChangePassword("secret1", "secret1");
			me.UserName = newName;
			me.UpdateSignature(true, "my sig");
			me.UpdateDisplayOptions("de", "Blue");
			// Arguments in order: email, real name, birth date, URL, avatar, location, hide online
			// status, as the read-back below confirms.
			me.UpdateGeneralOptions(email, "Real New", new DateTime(1980, 5, 17), "http://x.example", "a.gif", "Town", true);

			User back = Db.Login(newName, "secret1").UserDetails;
			Assert.Equal(newName, back.UserName);
			Assert.True(back.ShowSignature);
			Assert.Equal("my sig", back.Signature);
			Assert.Equal("de", back.Language);
			Assert.Equal("Blue", back.Style);
			Assert.Equal(email, back.EMail);
			Assert.Equal("Real New", back.Name);
			Assert.Equal(new DateTime(1980, 5, 17), back.DOB);
			Assert.Equal("http://x.example", back.URL);
			Assert.Equal("a.gif", back.Avatar);
			Assert.Equal("Town", back.Location);
			Assert.True(back.HideOnlineStatus);

			// taken name / email are refused and leave the member as is
			Exception e = Assert.ThrowsAny<Exception>(() => me.UserName = "admin");
			Assert.Contains("Username already exists", e.Message);
			e = Assert.ThrowsAny<Exception>(() => me.UpdateGeneralOptions("admin@example.com", "R", DateTime.MinValue, "", "", "", false));
			Assert.Contains("already been used", e.Message);
			// The refused email leaves the one set earlier in place.
			Assert.Equal(email, Db.Login(newName, "secret1").UserDetails.EMail);
		}

		[Fact]
		public void MemberSearchFindsByPartOfNameSortedAsAsked()
		{
			string part = Db.Unique("s");
			Db.Guest().UserCreate("a" + part, "a" + part + "@example.com", "A", "", "", Db.Ip);
			Db.Guest().UserCreate("b" + part, "b" + part + "@example.com", "B", "", "", Db.Ip);
			UserSession admin = AdminTests.AdminSession;

			// true sorts ascending by name, so a comes before b.
			Users up = Users.Search(admin, part, true, UserSearchCriteria.UserName, 10);
			Assert.Equal(new[] { "a" + part, "b" + part }, up.Cast<User>().Select(u => u.UserName));
			Assert.Equal("New Member", up[0].Rank);
			Assert.Equal(Db.Ip, up[0].SignupIP);
			// false with Registered gives the newest first; b registered after a.
			Users down = Users.Search(admin, part, false, UserSearchCriteria.Registered, 10);
			Assert.Equal(new[] { "b" + part, "a" + part }, down.Cast<User>().Select(u => u.UserName));
			// The last argument caps the count: 1 gives one member though two match.
			Assert.Single(Users.Search(admin, part, true, UserSearchCriteria.PostCount, 1).Cast<User>());
			Assert.Empty(Users.Search(admin, Db.Unique("none"), true, UserSearchCriteria.UserName, 10).Cast<User>());
		}

		[Fact]
		public void StatisticsAndOnlineFeedFollowLogins()
		{
			UserSession admin = AdminTests.AdminSession;
			string latest; long latestID, users, topics, posts;
			new Statistics(admin).BoardStatistics(out latest, out latestID, out users, out topics, out posts);
			string name;
			UserSession member = Db.NewMember(out name);
			string latest2; long latestID2, users2;
			new Statistics(admin).BoardStatistics(out latest2, out latestID2, out users2, out topics, out posts);
			Assert.True(users2 > users);
			// At least, not equal: another member may register in between.
			Assert.True(latestID2 >= member.UserDetails.ID);

			long registered, guests, admins, moderators, most; DateTime mostAt;
			new Statistics(Db.Guest()).OnlineStatistics(out registered, out guests, out admins, out moderators, out most, out mostAt);
			Assert.True(registered >= 2 && guests >= 1 && admins >= 1);
			// The record online count is never below the present count.
			Assert.True(most >= registered + guests);

			Online online = new Online();
			Assert.Contains(online.GetUsers(admin).Cast<Feed>(), f => f.UserName == name);
			member.Logout();
			// Logging out drops the member from the online list at once.
			Assert.DoesNotContain(online.GetUsers(admin).Cast<Feed>(), f => f.UserName == name);
		}

		[Fact]
		public void RssFeedsNewestFirstLimitedAndOnlyReadableForums()
		{
			UserSession admin = AdminTests.AdminSession;
			Category category;
			Forum forum;
			Topic topic = NewTopic("post1", out category, out forum);
			topic.PostReply(Db.Ip, "post2", false, true, true, true);
			topic.PostReply(Db.Ip, "post3", false, true, true, true);

			RSS rss = new RSS();
			// Newest first: the last reply leads.
			Assert.Equal(new[] { "post3", "post2", "post1" }, rss.GetForumPosts(admin, forum.ID, 10).Cast<Feed>().Select(f => f.Message));
			Feeds two = rss.GetCategoryPosts(admin, category.ID, 2);
			Assert.Equal(new[] { "post3", "post2" }, two.Cast<Feed>().Select(f => f.Message));
			Assert.Equal("admin", two[0].UserName);
			Feeds board = rss.GetPosts(admin, 2);
			Assert.Equal(2, board.Count);
			// Board-wide feeds are ordered newest first by Posted.
			Assert.True(board[0].Posted >= board[1].Posted);
			// the forum is not assigned to Guests: a guest's feeds leave it out
			Assert.Empty(rss.GetForumPosts(Db.Guest(), forum.ID, 10).Cast<Feed>());
			// Also matched on subject, since other forums may hold a post reading "post3".
			Assert.DoesNotContain(rss.GetPosts(Db.Guest(), 1000).Cast<Feed>(), f => f.Message == "post3" && f.Subject == two[0].Subject);
		}
	}
}
