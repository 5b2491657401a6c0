using SyleLix.Library.BOL;
using SyleLix.Library.DAL;
using SyleLix.Library.Enums;
using System;
namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Admin operations for one administrator session. Categories, user groups and default user
	/// groups are cached on first read. Each method that changes one of them nulls the matching
	/// cache, so the next read reloads it from the database.
	/// </summary>
	public class Admin
	{
		#region Constructors
		public Admin(UserSession Session, long BoardID)
		{
			// The session must be non-null, flagged as admin and have a non-empty SessionID. A
			// null check comes first so the later checks can read its members.
			if (Session == null) throw new ArgumentNullException("Session");
			if (!Session.IsAdmin) throw new Exception("User is not an Administrator");
			if (Session.SessionID == "") throw new ArgumentException("Session");

			_session = Session;
			_boardid = BoardID;
		}
		#endregion

		#region Private Variables
		private UserSession _session;
		private Categories _categories;
		private UserGroups _usergroups;
		private UserGroups _defaultusergroups;
		private long _boardid;
		#endregion

		#region Properties
		public Categories AdminCategories
		{
			get
			{
				// Loaded once and reused until a category method clears it.
				if (_categories == null)
					_categories = DALHelper.GetDatabase().AdminCategoriesGet(_session);

				return _categories;
			}
		}

		public UserGroups UserGroups
		{
			get
			{
				if (_usergroups == null)
					_usergroups = DALHelper.GetDatabase().AdminUserGroupsGet(_session);

				return _usergroups;
			}
		}

		public UserGroups DefaultUserGroups
		{
			get
			{
				if (_defaultusergroups == null)
					_defaultusergroups = DALHelper.GetDatabase().AdminDefaultUserGroups(_session);

				return _defaultusergroups;
			}
		}

		/// <summary>
		/// Not cached: every read of Ranks queries the database again.
		/// </summary>
		public Ranks Ranks
		{
			get
			{
				return this.RanksGet();
			}
		}
		#endregion

		#region Category Methods
		public Category CategoryCreate(long BoardID, string Name, int Position)
		{
			// The name must be 1 to 100 characters, so a 101-character name throws
			// ArgumentOutOfRangeException.
			if(Name == null || Name == string.Empty)
				throw new ArgumentException("Name is invalid");

			if(Name.Length > 100)
				throw new ArgumentOutOfRangeException("Name", Name, "Maximum length is 100 characters");

			// The cache is cleared before the create call, so it is dropped even when the create
			// throws.
			_categories = null;
			return DALHelper.GetDatabase().AdminCategoryCreate(_session, BoardID, Name, Position);
		}

		public void CategoryUpdate(Category category)
		{
			if(category == null)
				throw new ArgumentNullException("category");
				
			_categories = null;
			DALHelper.GetDatabase().AdminCategoryUpdate(_session, category);
		}

		public void CategoryDelete(Category category)
		{
			if(category == null) throw new ArgumentNullException("category");
			_categories = null;
			DALHelper.GetDatabase().AdminCategoryDelete(_session, category);
		}
		#endregion

		#region Forum Methods
		public Forums ForumsGet(Category category)
		{
			if(category == null) throw new ArgumentNullException("category");

			return DALHelper.GetDatabase().AdminForumsGet(_session, category);
		}

		public UserGroups ForumGetUserGroups(Forum forum)
		{
			if(forum == null) throw new ArgumentNullException("forum");
			return DALHelper.GetDatabase().AdminForumGetUserGroups(_session, forum);
		}

		public void ForumUpdate(Forum forum)
		{
			if(forum == null) throw new ArgumentNullException("forum");
			DALHelper.GetDatabase().AdminForumUpdate(_session, forum);
		}

		public Forum ForumCreate(Category category, string Name, int Position)
		{
			Forum ret;

			if(category == null) throw new ArgumentNullException("category");
			if ((Name == null) || (Name.Length == 0)) throw new ArgumentNullException("Name");

			// The forum is created in the database first, then handed to the category.
			// Category.Add discards that category's forum list, so the list reloads on its next
			// read.
			ret = DALHelper.GetDatabase().AdminForumCreate(_session, category, Name, Position);
			category.Add(ret);
			_categories = null;
			return ret;
		}

		public void ForumDelete(Forum forum)
		{
			if (forum == null) throw new ArgumentNullException("forum");

			// The database delete runs first, so the in-memory list is only touched once it
			// succeeds. Reading forum.Category and its Forums may itself load them from the
			// database.
			DALHelper.GetDatabase().AdminForumDelete(_session, forum);
			// CollectionBase.Remove throws ArgumentException for an item not in the list, so the
			// Contains check keeps an already-reloaded list from failing.
			if (forum.Category.Forums.Contains(forum))
				forum.Category.Forums.Remove(forum);

			forum = null;			
		}

		public void ForumUserGroupAdd(Forum forum, UserGroup usergroup)
		{
			if (forum == null) throw new ArgumentNullException("forum");
			if (usergroup == null) throw new ArgumentNullException("usergroup");

			DALHelper.GetDatabase().AdminForumUserGroupAdd(_session, forum, usergroup);
		}

		public void ForumUserGroupRemove(Forum forum, UserGroup usergroup)
		{
			if (forum == null) throw new ArgumentNullException("forum");
			if (usergroup == null) throw new ArgumentNullException("usergroup");

			DALHelper.GetDatabase().AdminForumUserGroupRemove(_session, forum, usergroup);
		}
		#endregion

		#region UserGroup methods
		public void UserGroupDelete(UserGroup usergroup)
		{
			if (usergroup == null) throw new ArgumentNullException("usergroup");
			// The cache is cleared only after the delete succeeds; if it throws, the old list
			// stays cached.
			DALHelper.GetDatabase().AdminUserGroupDelete(_session, usergroup);
			_usergroups = null;
		}

		public void UserGroupUpdate(UserGroup usergroup)
		{
			if (usergroup == null) throw new ArgumentNullException("usergroup");
			DALHelper.GetDatabase().AdminUserGroupUpdate(_session, usergroup);
			this._usergroups = null;
		}

		public bool UserGroupHasPermission(UserGroup usergroup, Task task)
		{
			if(usergroup == null) throw new ArgumentNullException("usergroup");
			return DALHelper.GetDatabase().AdminUserGroupHasPermission(_session, usergroup, task);
		}

		public UserGroup UserGroupCreate(string Name, bool Active)
		{
			UserGroup ret;

			if (Name == null) throw new ArgumentNullException("Name");
			// The name must be 1 to 100 characters.
			if ((Name.Length < 1) | (Name.Length > 100)) throw new ArgumentOutOfRangeException("Name");

			ret = DALHelper.GetDatabase().AdminUserGroupCreate(_session, Name, Active);
			this._usergroups = null;
			return ret;
		}

		public void UserGroupAssignTask(UserGroup usergroup, Task task)
		{
			if(usergroup== null) throw new ArgumentNullException("usergroup");
			DALHelper.GetDatabase().AdminUserGroupAssignTask(_session, usergroup, task);
		}

		public void UserGroupUnAssignTask(UserGroup usergroup, Task task)
		{
			if(usergroup== null) throw new ArgumentNullException("usergroup");
			DALHelper.GetDatabase().AdminUserGroupUnAssignTask(_session, usergroup, task);
		}

		/// <summary>
		/// Reloads immediately instead of clearing the cache and waiting for the next read.
		/// </summary>
		public void UserGroupRefresh()
		{
			_usergroups = DALHelper.GetDatabase().AdminUserGroupsGet(_session);
		}
		#endregion

		#region DefaultUserGroup methods
		public void DefaultUserGroupDelete(UserGroup usergroup)
		{
			if (usergroup == null) throw new ArgumentNullException("usergroup");
			// The default group cache is reset only after the database call returns.
			DALHelper.GetDatabase().AdminDefaultUserGroupDelete(_session, usergroup);
			this._defaultusergroups = null;
		}

		public void DefaultUserGroupAdd(UserGroup usergroup)
		{
			if (usergroup == null) throw new ArgumentNullException("usergroup");
			DALHelper.GetDatabase().AdminDefaultUserGroupAdd(_session, usergroup);
			this._defaultusergroups = null;
		}

		#endregion

		#region Rank methods
		public Ranks RanksGet()
		{
			return DALHelper.GetDatabase().AdminRanksGet(_session);
		}

		public Rank RankCreate(string Name, short MinPosts)
		{
			Rank ret;

			if (Name == null || Name.Length == 0) throw new ArgumentNullException("Name");
			// MinPosts is a short, so the accepted range is 0 to 32767.
			if (MinPosts < 0) throw new ArgumentOutOfRangeException("MinPosts");

			ret = DALHelper.GetDatabase().AdminRanksCreate(_session, Name, MinPosts);
			return ret;
		}

		public void RankDelete(Rank rank)
		{
			if (rank == null) throw new ArgumentNullException("rank");
			DALHelper.GetDatabase().AdminRanksDelete(_session, rank);
		}

		public void RankUpdate(Rank rank)
		{
			if (rank == null) throw new ArgumentNullException("rank");
			DALHelper.GetDatabase().AdminRanksUpdate(_session, rank);
		}

		#endregion

		#region Censor Methods

		public Censor CensorAdd(string Find, string ReplaceWith)
		{
			// Both strings must be non-null and non-empty, the same rule the Censor constructor
			// enforces.
			if (Find == null) throw new ArgumentNullException("Find");
			if (Find.Length == 0) throw new ArgumentOutOfRangeException("Find");
			if (ReplaceWith == null) throw new ArgumentNullException("ReplaceWith");
			if (ReplaceWith.Length == 0) throw new ArgumentOutOfRangeException("ReplaceWith");

            return DALHelper.GetDatabase().AdminCensorAdd(_session, Find, ReplaceWith);
		}

		public void CensorDelete(Censor censor)
		{
			if(censor == null) throw new ArgumentNullException("censor");
			DALHelper.GetDatabase().AdminCensorDelete(_session, censor);
		}

		public Censors CensorGet()
		{
			return DALHelper.GetDatabase().AdminCensorGet(_session);
		}

		#endregion
	}
}
