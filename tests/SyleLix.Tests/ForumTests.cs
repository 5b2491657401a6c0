using System;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using Xunit;
using AdminBOL = SyleLix.Library.BOL.Admin;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 3: categories, forums, topics, posts, search and subscriptions through the library
	/// </summary>
	public class ForumTests
	{
		#region Helpers
		/// <summary>
		/// Every helper call makes a new Admin over a fresh admin session rather than sharing one.
		/// </summary>
		static AdminBOL NewAdmin()
		{
			return new AdminBOL(Db.Admin(), Db.BoardID);
		}

		/// <summary>
		/// A new forum in a new category, open to the Members group; its id
		/// </summary>
		static long NewForum(AdminBOL a)
		{
			Category cat = a.CategoryCreate(Db.BoardID, Db.Unique("Cat"), 1);
			Forum forum = a.ForumCreate(cat, Db.Unique("Forum"), 1);
			// A forum with no group stays out of members' sight (see the removal check below);
			// group 2 is the one a new member sees through, so members can post in forums made
			// here.
			a.ForumUserGroupAdd(forum, a.UserGroups.IndexOf(2));
			return forum.ID;
		}

		static Topic NewTopic(UserSession member, long forumID, string message)
		{
			// The forum is found through the member's own session, so the topic is opened as that
			// member and not as the admin who made the forum.
			return Forum.Find(member, forumID).CreateTopic(Db.Ip, Db.Unique("Subject"), message, false, true, true, true);
		}

		/// <summary>
		/// Walks only the categories the session can see, so null means the forum is hidden from
		/// that session, not that it does not exist.
		/// </summary>
		static Forum VisibleForum(UserSession session, long forumID)
		{
			foreach (Category c in session.UserCategories)
				foreach (Forum f in c.Forums)
					if (f.ID == forumID) return f;
			return null;
		}
		#endregion

		[Fact]
		public void AdminManagesCategoryAndForumThatMembersSeeByGroup()
		{
			AdminBOL a = NewAdmin();
			Category cat = a.CategoryCreate(Db.BoardID, Db.Unique("Cat"), 5);
			cat.Name = Db.Unique("Renamed");
			a.CategoryUpdate(cat);
			Forum open = a.ForumCreate(cat, Db.Unique("Open"), 1);
			Forum hidden = a.ForumCreate(cat, Db.Unique("Hidden"), 2);
			open.Name = Db.Unique("OpenRenamed");
			a.ForumUpdate(open);
			UserGroup staff = a.UserGroupCreate(Db.Unique("Staff"), true);
			a.ForumUserGroupAdd(open, a.UserGroups.IndexOf(2));
			a.ForumUserGroupAdd(hidden, staff);
			Assert.Equal(staff.ID, a.ForumGetUserGroups(hidden)[0].ID);
			Assert.Equal(cat.Name, a.AdminCategories.IndexOf(cat.ID).Name);

			string name;
			UserSession member = Db.NewMember(out name);
			Forum seen = VisibleForum(member, open.ID);
			Assert.Equal(open.Name, seen.Name);
			Assert.Null(VisibleForum(member, hidden.ID));
			// Guests are not in group 2, so the open forum stays hidden from them.
			Assert.Null(VisibleForum(Db.Guest(), open.ID));

			a.ForumUserGroupRemove(open, a.UserGroups.IndexOf(2));
			Assert.Null(VisibleForum(member, open.ID));
			a.ForumDelete(hidden);
			// Deleting the hidden forum leaves only the open one; taking a group off a forum hides
			// it but does not delete it.
			Assert.Single(a.ForumsGet(cat));
			a.CategoryDelete(cat);
			// Checked through a new Admin rather than a, so the result does not rest on any list a
			// held before the delete.
			Assert.Null(NewAdmin().AdminCategories.IndexOf(cat.ID));
		}

		[Fact]
		public void MembersPostReplyEditAndDeleteWithCountsFollowing()
		{
			long forumID = NewForum(NewAdmin());
			string author, replier;
			UserSession first = Db.NewMember(out author), second = Db.NewMember(out replier);
			Topic topic = NewTopic(first, forumID, "Opening words");
			Topic.Find(second, topic.ID).PostReply(Db.Ip, "A reply", false, true, true, true);

			topic = Topic.Find(first, topic.ID);
			// The opening post counts, so one reply makes two.
			Assert.Equal(2, topic.PostCount);
			Assert.Equal(replier, topic.LastPoster);
			Forum forum = Forum.Find(first, forumID);
			Assert.Equal(1, forum.TopicCount);
			Assert.Equal(2, forum.PostCount);
			Assert.Equal(replier, forum.LastPosterName);

			// Fetched through the replier's session so the edit is made as them; setting Message
			// stores it at once, as the reread through first shows.
			Post reply = Post.Find(second, topic.LastPostID);
			reply.Message = "Edited reply";
			Assert.Equal("Edited reply", Post.Find(first, reply.ID).Message);
			Assert.Equal(replier, Post.Find(first, reply.ID).LastEditUserName);
			// The topic's author still has no right to delete another member's reply.
			Exception e = Assert.ThrowsAny<Exception>(() => Post.Find(first, reply.ID).Delete());
			Assert.Contains("User does not have rights for task", e.Message);

			reply.Delete();
			topic = Topic.Find(first, topic.ID);
			Assert.Equal(1, topic.PostCount);
			// Deleting the only reply moves the forum's last poster back to the topic's author.
			Assert.Equal(author, Forum.Find(first, forumID).LastPosterName);
			topic.IncrementViewCount();
			// A new topic starts at no views, so one increment reads back as 1.
			Assert.Equal(1, Topic.Find(first, topic.ID).ViewCount);
		}

		[Fact]
		public void ModeratorClosesSticksRenamesMovesAndDeletesTopic()
		{
			AdminBOL a = NewAdmin();
			long forumID = NewForum(a), otherID = NewForum(a);
			UserGroup mods = a.UserGroupCreate(Db.Unique("Mods"), true);
			// The group gets only these four tasks; renaming works for the moderator without a
			// task of its own.
			foreach (Task t in new[] { Task.TopicClose, Task.TopicStick, Task.TopicMove, Task.TopicDelete })
				a.UserGroupAssignTask(mods, t);
			string modName, memberName;
			UserSession mod = Db.NewMember(out modName), member = Db.NewMember(out memberName);
			mods.UserAdd(Db.Admin(), mod.UserDetails);
			Topic older = NewTopic(member, forumID, "Older");
			Topic topic = NewTopic(member, forumID, "Moderated");

			// Setting Closed checks rights at once, so a plain member throws on the assignment
			// itself.
			Exception e = Assert.ThrowsAny<Exception>(() => Topic.Find(member, topic.ID).Closed = true);
			Assert.Contains("User does not have rights for task", e.Message);
			Topic modView = Topic.Find(mod, older.ID);
			modView.Sticky = true;
			modView.Closed = true;
			modView.Subject = "Renamed topic";
			// The sticky topic lists first although it is the older of the two.
			Assert.Equal(older.ID, Forum.Find(member, forumID).Topics[0].ID);
			Topic reread = Topic.Find(member, older.ID);
			Assert.True(reread.Closed);
			Assert.Equal("Renamed topic", reread.Subject);
			// A closed topic refuses a reply even from its own author.
			e = Assert.ThrowsAny<Exception>(() => reread.PostReply(Db.Ip, "Too late", false, true, true, true));
			Assert.Contains("Topic is closed", e.Message);

			// Setting Forum moves the topic; the reread through another session shows the new
			// forum.
			modView.Forum = Forum.Find(mod, otherID);
			Assert.Equal(otherID, Topic.Find(member, older.ID).Forum.ID);
			modView.Delete();
			Assert.ThrowsAny<Exception>(() => Topic.Find(member, older.ID));
			// Deleting the topic takes its posts with it; Scalar gives the count as a string.
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) FROM DNFBB_POSTS WHERE TOPIC_ID = @p0", older.ID));
		}

		[Fact]
		public void MemberSubscribesAndUnsubscribesTopicAndForum()
		{
			long forumID = NewForum(NewAdmin());
			string name;
			UserSession member = Db.NewMember(out name);
			Topic topic = NewTopic(member, forumID, "Watch me");
			Forum forum = Forum.Find(member, forumID);
			User user = member.UserDetails;

			topic.SubscribeUser(user);
			user.SubscribeToForum(forum, true);
			Assert.True(topic.Subscribed(user));
			Assert.True(user.SubScribedToForum(forum));
			topic.UnsubscribeUser(user);
			user.SubscribeToForum(forum, false);
			Assert.False(topic.Subscribed(user));
			Assert.False(user.SubScribedToForum(forum));
		}

		[Fact]
		public void SearchFindsByWordAuthorForumAndDate()
		{
			AdminBOL a = NewAdmin();
			long forumID = NewForum(a), otherID = NewForum(a);
			string name, word = Db.Unique("w");
			UserSession member = Db.NewMember(out name);
			Topic topic = NewTopic(member, forumID, "Text with " + word + " inside");
			Search search = new Search(member);
			// Year 1000 lies before any post, so this date filters nothing out.
			DateTime old = new DateTime(1000, 1, 1);

			Posts found = search.DoSearch(word, "", null, 1, 1, false, old, 1, 10);
			Assert.Equal(topic.ID, ((Post)Assert.Single(found)).TopicID);
			// An empty word with an author name searches by author alone.
			Assert.Single(search.DoSearch("", name, null, 1, 1, false, old, 1, 10));
			Assert.Single(search.DoSearch(word, "", Forum.Find(member, forumID), 1, 1, false, DateTime.Now.AddHours(-1), 1, 10));
			Assert.Empty(search.DoSearch(word, "", Forum.Find(member, otherID), 1, 1, false, old, 1, 10));
			// A date an hour ahead leaves nothing, so the date is a lower bound on when posts were
			// made.
			Assert.Empty(search.DoSearch(word, "", null, 1, 1, false, DateTime.Now.AddHours(1), 1, 10));
		}
	}
}
