using System;
using System.Linq;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 4: user groups, their tasks and members, default groups, ranks and censors through the Admin class
	/// </summary>
	public class AdminTests
	{
		private static readonly Random Rnd = new Random();
		/// <summary>
		/// Db.Admin is the factory, so the admin logs in once, on first use, and every test in this
		/// class shares that session.
		/// </summary>
		private static readonly Lazy<UserSession> AdminLogin = new Lazy<UserSession>(Db.Admin);

		/// <summary>
		/// One admin session for the tests of issue 4 (fewer concurrent logins of the same user)
		/// </summary>
		internal static UserSession AdminSession { get { return AdminLogin.Value; } }

		/// <summary>
		/// Each call gives a new Admin over the shared session. The session is handed out so a test
		/// can build further Admin objects that read back from the database.
		/// </summary>
		private static Admin NewAdmin(out UserSession session)
		{
			session = AdminSession;
			return new Admin(session, Db.BoardID);
		}

		[Fact]
		public void UserGroupCreateRenameDeactivateDelete()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			string title = Db.Unique("g");
			UserGroup group = admin.UserGroupCreate(title, true);
			Assert.Equal(title, group.Title);
			Assert.True(group.Active);
			Assert.Equal(UserGroupType.Normal, group.GroupType);

			group.Title = title + "x";
			group.Active = false;
			admin.UserGroupUpdate(group);
			// A new Admin reads the group back, so the check sees the stored values and not the
			// object edited in memory.
			UserGroup back = new Admin(session, Db.BoardID).UserGroups.IndexOf(group.ID);
			Assert.Equal(title + "x", back.Title);
			Assert.False(back.Active);

			admin.UserGroupDelete(group);
			Assert.Null(new Admin(session, Db.BoardID).UserGroups.IndexOf(group.ID));

			// the seeded groups are special and stay
			Exception e = Assert.ThrowsAny<Exception>(() => admin.UserGroupDelete(admin.UserGroups.IndexOf(2)));
			Assert.Equal("Special user groups can not be deleted", e.Message);
		}

		[Fact]
		public void AdminCategoriesFollowCreateAndDelete()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			Assert.NotNull(admin.AdminCategories);
			Category category = admin.CategoryCreate(Db.BoardID, Db.Unique("c"), 1);
			Assert.NotNull(admin.AdminCategories.IndexOf(category.ID));
			admin.CategoryDelete(category);
			Assert.Null(admin.AdminCategories.IndexOf(category.ID));
		}

		[Fact]
		public void TasksAndMembershipGiveUsersTheirPermissions()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			UserGroup group = admin.UserGroupCreate(Db.Unique("g"), true);
			string name;
			UserSession member = Db.NewMember(out name);
			// The new member starts without ban rights, so the later UserHasRights can only come
			// from the group.
			Assert.Equal(PermissionResult.NoRights, member.UserDetails.PermBanUsers);

			Assert.False(admin.UserGroupHasPermission(group, Task.BanUsers));
			admin.UserGroupAssignTask(group, Task.BanUsers);
			Assert.True(admin.UserGroupHasPermission(group, Task.BanUsers));

			group.UserAdd(session, member.UserDetails);
			Assert.True(group.UserIsAssigned(session, member.UserDetails));
			Assert.Contains(group.Users(session).Cast<User>(), u => u.UserName == name);
			// A new UserSession on the member's session ID reads the details again, so the
			// permission reflects the group change.
			Assert.Equal(PermissionResult.UserHasRights, new UserSession(member.SessionID, true, false).UserDetails.PermBanUsers);

			admin.UserGroupUnAssignTask(group, Task.BanUsers);
			Assert.False(admin.UserGroupHasPermission(group, Task.BanUsers));
			Assert.Equal(PermissionResult.NoRights, new UserSession(member.SessionID, true, false).UserDetails.PermBanUsers);

			group.UserRemove(session, member.UserDetails);
			Assert.False(group.UserIsAssigned(session, member.UserDetails));
			admin.UserGroupDelete(group);
		}

		[Fact]
		public void DefaultGroupsAreJoinedByNewUsers()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			UserGroup group = admin.UserGroupCreate(Db.Unique("g"), true);
			admin.DefaultUserGroupAdd(group);
			// The finally removes the group from the defaults even when an assertion fails.
			// Otherwise every member created later would join it.
			try
			{
				Assert.NotNull(new Admin(session, Db.BoardID).DefaultUserGroups.IndexOf(group.ID));
				string name;
				UserSession member = Db.NewMember(out name);
				Assert.NotNull(member.UserDetails.UserGroupsAssigned().IndexOf(group.ID));
			}
			finally
			{
				admin.DefaultUserGroupDelete(group);
			}
			Assert.Null(new Admin(session, Db.BoardID).DefaultUserGroups.IndexOf(group.ID));
			// Removing one default group leaves the other defaults, here ID 2, in place.
			Assert.NotNull(new Admin(session, Db.BoardID).DefaultUserGroups.IndexOf(2));
			admin.UserGroupDelete(group);
		}

		[Fact]
		public void RanksCreateEditDeleteAndRefuseDuplicateMinimum()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			string name = Db.Unique("r");
			// The minimum is random in 20000..29999, so it is unlikely to clash with a seeded rank
			// or one left by a failed run. A clash would make RankCreate throw.
			short min = (short)Rnd.Next(20000, 30000);
			Rank rank = admin.RankCreate(name, min);
			Assert.Contains(admin.RanksGet().Cast<Rank>(), r => r.ID == rank.ID && r.Name == name && r.MinimumPosts == min);

			Exception e = Assert.ThrowsAny<Exception>(() => admin.RankCreate(Db.Unique("r"), min));
			Assert.Equal("Ranks must have a unique value for Minimum Posts", e.Message);
			// Moving the rank to 0 posts clashes with an existing rank. The update path reports it
			// with another message than creation.
			e = Assert.ThrowsAny<Exception>(() => admin.RankUpdate(new Rank(rank.ID, name, 0)));
			Assert.Contains("Failed to create rank as a rank already exists for that many posts", e.Message);

			rank.Name = name + "x";
			rank.MinimumPosts = (short)(min + 1);
			admin.RankUpdate(rank);
			Rank back = admin.RanksGet().IndexOf(rank.ID);
			Assert.Equal(name + "x", back.Name);
			// Since min is below 30000, min + 1 still fits in a short.
			Assert.Equal(min + 1, back.MinimumPosts);

			admin.RankDelete(rank);
			Assert.Null(admin.RanksGet().IndexOf(rank.ID));
		}

		[Fact]
		public void MemberRankFollowsPostCount()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			string name;
			UserSession member = Db.NewMember(out name);
			long id = member.UserDetails.ID;
			Assert.Equal("New Member", member.UserDetails.Rank);

			// The minimum is random in 300..1299 to avoid colliding with a rank left by an earlier
			// failed run. For example, min = 500 gives 499 posts, then one more.
			short min = (short)Rnd.Next(300, 1300);
			Rank rank = admin.RankCreate(Db.Unique("r"), min);
			// The rank is deleted even when an assertion fails, so its minimum is free for the
			// next run.
			try
			{
				Category category;
				Forum forum;
				long topic = UserTests.NewTopic("first", out category, out forum).ID;
				// seq_1_to_N is a MariaDB sequence table with rows 1..N. This one statement
				// inserts min - 1 posts, because PostCount is counted from the posts table.
				Db.Scalar("INSERT INTO DNFBB_POSTS (TOPIC_ID, USER_ID, MESSAGE) SELECT @p0, @p1, 'p' FROM seq_1_to_" + (min - 1), topic, id);
				Assert.Equal(min - 1, session.GetUserDetails(id).PostCount);
				Assert.NotEqual(rank.Name, session.GetUserDetails(id).Rank);
				Db.Scalar("INSERT INTO DNFBB_POSTS (TOPIC_ID, USER_ID, MESSAGE) VALUES (@p0, @p1, 'p')", topic, id);
				Assert.Equal(rank.Name, session.GetUserDetails(id).Rank);
			}
			finally
			{
				admin.RankDelete(rank);
			}
		}

		[Fact]
		public void CensorsAddListDelete()
		{
			UserSession session;
			Admin admin = NewAdmin(out session);
			string word = Db.Unique("c");
			admin.CensorAdd(word, "***");
			// Single throws unless exactly one censor has the unique word.
			Censor censor = admin.CensorGet().Cast<Censor>().Single(c => c.Find == word);
			Assert.Equal("***", censor.ReplaceWith);

			admin.CensorDelete(censor);
			Assert.DoesNotContain(admin.CensorGet().Cast<Censor>(), c => c.Find == word);
			// Deleting the same censor a second time must fail and not pass silently.
			Exception e = Assert.ThrowsAny<Exception>(() => admin.CensorDelete(censor));
			Assert.Equal("Record not found", e.Message);
		}
	}
}
