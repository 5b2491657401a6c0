/*
 * Declares the abstract data-access contract that a concrete database class must fill in: board
 * settings, permissions, login and guest sessions, categories, forums, topics, posts, users,
 * ranks, censors, statistics, RSS feeds and search. DALHelper.GetDAL creates the concrete subclass
 * by type name through the parameterless constructor and then assigns ConnString, so the
 * connection string is set only after construction. Most methods take a UserSession as their first
 * argument. The business objects reach this class through DALHelper.GetDatabase and shape its
 * inputs before calling it, for example by validating lengths or escaping quotes.
 */
using System;
using System.Data.SqlClient;

namespace SyleLix.Library.DAL
{
	/// <summary>
	/// Summary description for DatabaseBaseClass.
	/// </summary>
	abstract class DatabaseBaseClass
	{
		/// <summary>
		/// Holds the validated connection string for subclasses to read; it stays null until
		/// ConnString is assigned.
		/// </summary>
		protected string _ConnString;
		/// <summary>
		/// Calls GetDatabaseVersion on every read; nothing is cached here.
		/// </summary>
		public string DatabaseVersion
		{
			get {return GetDatabaseVersion();}
		}

		protected abstract string GetDatabaseVersion();

		public string ConnString
		{
			// Write-only setter that throws ArgumentException for null or empty input, such as "",
			// before the assignment runs, so the previous value is kept.
			set 
			{
				if (value == null  || value.Length <= 0)
					throw new ArgumentException("Invalid ConnectionString Param");
				_ConnString = value; 
			}
		}
		/// <summary>
		/// Goes through the ConnString property so this path gets the same null and empty check.
		/// </summary>
		public DatabaseBaseClass(string ConnectionString)
		{
			//set the new connectionstring
			ConnString = ConnectionString;
		}
		/// <summary>
		/// Required by Activator.CreateInstance in DALHelper.GetDAL; _ConnString is null until that
		/// method sets ConnString.
		/// </summary>
		public DatabaseBaseClass()
		{
		}

		#region "Settings"

		/// <summary>
		/// Writing a setting takes a session, while reading one below is keyed only by BoardID.
		/// </summary>
		public abstract string SetBoardSettings(BOL.UserSession Session, string Section, string Key, string Value);
		public abstract string GetBoardSettings(long BoardID, string Section, string Key);

		#endregion

		#region "Utilities"
		public abstract SyleLix.Library.Enums.PermissionResult VerifyUserPermissions(BOL.UserSession Session, SyleLix.Library.Enums.Task task);
		#endregion

		#region "Sessions"

		/// <summary>
		/// Returns the new session ID; UserSession.Login treats "" as a failed login and falls back
		/// to a guest login. Callers have already raised Days below 1 to 30.
		/// </summary>
		public abstract string Login(long BoardID, string Username, string Password, int Days, string IPAddress);
		/// <summary>
		/// UserSession.LoginGuestUser returns null when this gives back null or an empty ID.
		/// </summary>
		public abstract string LoginGuest(long BoardID, int Days, string IPAddress);
		/// <summary>
		/// The instance UserSession.Logout calls this before it clears its session ID, so the
		/// implementation still sees the original ID.
		/// </summary>
		public abstract void Logout(BOL.UserSession Session);

		/// <summary>
		/// UserSession.SendPasswordReminder rejects a null or empty EMail and any EMail over 100
		/// characters before calling this.
		/// </summary>
		public abstract void UserSendPasswordReminder(long BoardID, string EMail);

		#endregion

		#region "Categories"

		/// <summary>
		/// UserSession.UserCategories keeps this result only when the session was built with
		/// UseInternalCache; otherwise every read calls it again.
		/// </summary>
		public abstract BOL.Categories CategoriesGet(BOL.UserSession Session);
		public abstract BOL.Category CategoryGet(BOL.UserSession Session, long CategoryID);
		#endregion
	
		#region "Admin"

		/// <summary>
		/// Takes no session, so the static UserSession.BoardExists can call it before any login.
		/// </summary>
		public abstract bool AdminBoardExists(long BoardID);

		#region Categories
		public abstract BOL.Categories AdminCategoriesGet(BOL.UserSession Session);
		public abstract BOL.Category AdminCategoryCreate(BOL.UserSession Session, long BoardID, string Name, int Position);
		public abstract void AdminCategoryDelete(BOL.UserSession Session, BOL.Category Category);
		public abstract void AdminCategoryUpdate(BOL.UserSession Session, BOL.Category Category);

		#endregion

		#region Forums
		public abstract BOL.Forums AdminForumsGet(BOL.UserSession Session, BOL.Category category);
		public abstract void AdminForumUpdate(BOL.UserSession Session, BOL.Forum forum);
		public abstract BOL.UserGroups AdminForumGetUserGroups(BOL.UserSession Session, BOL.Forum forum);
		public abstract BOL.Forum AdminForumCreate(BOL.UserSession Session, BOL.Category category, string Name, int Position);
		public abstract void AdminForumDelete(BOL.UserSession Session, BOL.Forum forum);

		#endregion

		#region Users

		#region UserGroup
		public abstract void AdminForumUserGroupAdd(BOL.UserSession Session, BOL.Forum forum, BOL.UserGroup usergroup);
		public abstract void AdminForumUserGroupRemove(BOL.UserSession Session, BOL.Forum forum, BOL.UserGroup usergroup);

		public abstract BOL.UserGroups AdminUserGroupsGet(BOL.UserSession Session);
		public abstract void AdminUserGroupDelete(BOL.UserSession Session, BOL.UserGroup usergroup);
		public abstract void AdminUserGroupUpdate(BOL.UserSession Session, BOL.UserGroup usergroup);
		public abstract BOL.UserGroup AdminUserGroupCreate(BOL.UserSession Session, string Name, bool Active);
		public abstract bool AdminUserGroupHasPermission(BOL.UserSession Session, BOL.UserGroup usergroup, SyleLix.Library.Enums.Task task);
		public abstract void AdminUserGroupAssignTask(BOL.UserSession Session, BOL.UserGroup usergroup, SyleLix.Library.Enums.Task task);
		public abstract void AdminUserGroupUnAssignTask(BOL.UserSession Session, BOL.UserGroup usergroup, SyleLix.Library.Enums.Task task);
		#endregion

		#region Ranks
		public abstract BOL.Ranks AdminRanksGet(BOL.UserSession Session);
		public abstract void AdminRanksUpdate(BOL.UserSession Session, BOL.Rank rank);
		public abstract void AdminRanksDelete(BOL.UserSession Session, BOL.Rank rank);
		/// <summary>
		/// MinimumPosts is an Int16, so values above 32767 cannot be passed.
		/// </summary>
		public abstract BOL.Rank AdminRanksCreate(BOL.UserSession Session, string Name, Int16 MinimumPosts);
		#endregion

		#endregion

		#region Censors

		public abstract BOL.Censor AdminCensorAdd(BOL.UserSession Session, string Find, string ReplaceWith);
		public abstract void AdminCensorDelete(BOL.UserSession Session, BOL.Censor censor);
		public abstract BOL.Censors AdminCensorGet(BOL.UserSession Session);
		#endregion
		
		#region Default Usergroup
		public abstract void AdminDefaultUserGroupAdd(BOL.UserSession Session, BOL.UserGroup Usergroup);
		public abstract void AdminDefaultUserGroupDelete(BOL.UserSession Session, BOL.UserGroup Usergroup);
		public abstract BOL.UserGroups AdminDefaultUserGroups(BOL.UserSession Session);
		#endregion
		
		#endregion		
		
		#region "Forums"

		public abstract BOL.Forums GetForums(BOL.UserSession Session, BOL.Category category);
		public abstract BOL.Forum ForumGet(BOL.UserSession Session, long ForumID);
		#endregion
		
		#region "Topics"

		public abstract BOL.Topics TopicsGet(BOL.UserSession Session, BOL.Forum forum);
		public abstract BOL.Topic TopicGet(BOL.UserSession Session, long TopicID);
		public abstract void TopicIncrementCount(BOL.UserSession Session, BOL.Topic topic);
		public abstract void TopicClosed(BOL.UserSession Session, BOL.Topic topic, bool Closed);
		public abstract void TopicSticky(BOL.UserSession Session, BOL.Topic topic, bool Sticky);
		public abstract void TopicSubject(BOL.UserSession Session, BOL.Topic topic, string Subject);
		public abstract void TopicMoveForum(BOL.UserSession Session, BOL.Topic topic, BOL.Forum NewForum);
		public abstract void TopicDelete(BOL.UserSession Session, BOL.Topic topic);
		public abstract BOL.Topic TopicCreate(BOL.UserSession Session, BOL.Forum forum, string IPAddress, string Subject, string Message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode);
		public abstract void TopicSubscribe(BOL.UserSession Session, BOL.User user, BOL.Topic topic);
		public abstract void TopicUnsubscribe(BOL.UserSession Session, BOL.User user, BOL.Topic topic);
		public abstract bool TopicSubscribed(BOL.UserSession Session, BOL.User user, BOL.Topic topic);
		#endregion
		
		#region "Posts"

		public abstract BOL.Post PostGet(BOL.UserSession Session, long PostID);
		public abstract void PostUpdate(BOL.UserSession Session, BOL.Post post);
		public abstract BOL.Posts PostsGet(BOL.UserSession Session, BOL.Topic topic);
		public abstract void PostAdd(BOL.UserSession Session, BOL.Topic topic, string IPAddress, string message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode);
		public abstract void PostDelete(BOL.UserSession Session, BOL.Post post);
			#endregion

		#region "User"
		/// <summary>
		/// UserGroup.UserAdd clears its cached member list after this call, so the next Users call
		/// fetches the list again.
		/// </summary>
		public abstract void UserGroupUserAdd(BOL.UserSession Session, BOL.UserGroup usergroup, BOL.User user);
		/// <summary>
		/// UserGroup.UserRemove also clears its cached member list after this call.
		/// </summary>
		public abstract void UserGroupUserRemove(BOL.UserSession Session, BOL.UserGroup usergroup, BOL.User user);

		/// <summary>
		/// UserGroup.Users calls this only while its cache is null and then reuses the result.
		/// </summary>
		public abstract BOL.Users UserGroupUsers(BOL.UserSession Session, BOL.UserGroup usergroup);
		public abstract bool UserGroupUserIsMember(BOL.UserSession Session, BOL.UserGroup usergroup, BOL.User user);

		public abstract bool UserSubscribedToForum(BOL.UserSession Session, BOL.User user, BOL.Forum forum);
		public abstract void UserSubscribeToForum(BOL.UserSession Session, BOL.Forum forum, BOL.User user, bool Subscribe);

		public abstract void UserVerify(BOL.UserSession Session, long UserID, string VerificationCode);
		/// <summary>
		/// UserSession passes UserID 0 to load the session's own user. Users.Find turns an
		/// exception whose message is exactly "User does not have rights for task" into a null
		/// result and rethrows any other exception.
		/// </summary>
		public abstract BOL.User UserGet(BOL.UserSession Session, long UserID);
		public abstract void UserChangePassword(BOL.UserSession Session, BOL.User user, string NewPassword);
		public abstract void UserUpdateSignature(BOL.UserSession Session, BOL.User user);
		/// <summary>
		/// UserSession.UserCreate checks UserName and Email against 100 characters, RealName
		/// against 40 and IPAddress against 15 before calling this; Location and URL are passed on
		/// without checks.
		/// </summary>
		public abstract void UserCreate(BOL.UserSession Session, string UserName, string Email, string RealName, string Location, string URL, string IPAddress);
		public abstract void UserChangeUserName(BOL.UserSession Session, string NewUserName);
		public abstract void UserUpdateDisplayOptions(BOL.UserSession Session, BOL.User user);
		public abstract void UserUpdateGeneralOptions(BOL.UserSession Session, BOL.User user);
		public abstract void UserUpdateOnlineStatus(BOL.UserSession Session);
		/// <summary>
		/// Users.Search has already doubled single quotes in Text, so an input of it's arrives here
		/// as it''s.
		/// </summary>
		public abstract BOL.Users UserSearch(BOL.UserSession Session, string Text, bool Ascending, SyleLix.Library.Enums.UserSearchCriteria SortBy, int Count);
		public abstract BOL.UserGroups UserUserGroupsGet(BOL.UserSession Session);

		#endregion
		
		#region "Forum"
		public abstract BOL.Forums UserForumsGet(BOL.UserSession Session);
		#endregion
		
		#region "Statistics"

		/// <summary>
		/// Results come back only through the out parameters.
		/// </summary>
		public abstract void StatisticsBoard(BOL.UserSession Session, out string LatestUser, out long LatestUserID, out long TotalUsers, out long TopicCount, out long PostCount);
		public abstract void StatisticsOnlineUsers(BOL.UserSession Session, out long RegisteredUsers, out long Guests, out long Administrators, out long Moderators, out long MaxUsers, out DateTime MaxUsersDateTime);


		#endregion
		#region "RSS"
		public abstract BOL.Feeds FeedRSS(BOL.UserSession Session, long ForumID, int ItemCount);
		public abstract BOL.Feeds FeedRSSCategory(BOL.UserSession Session, long CategoryID, int ItemCount);
		public abstract BOL.Feeds FeedOnlineUsers(BOL.UserSession Session);
		#endregion
		
		#region "Search"
		/// <summary>
		/// Results are returned as a Posts collection, with Count passed through from the caller.
		/// </summary>
		public abstract BOL.Posts DoSearch(BOL.UserSession Session, string Text, string Author, BOL.Forum forum, int Type, int SortBy, bool Ascending, DateTime FromDateTime, int ResultType, int Count);

		#endregion



	}
}
