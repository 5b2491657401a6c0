namespace SyleLix.Library.Enums
{
	/// <summary>
	/// Result of a permission check against the database
	/// </summary>
	public enum PermissionResult
	{
		/// <summary>
		/// Undefined is 0, the default of an unset PermissionResult, so a result that was never
		/// assigned reads as Undefined and not as a grant.
		/// </summary>
		Undefined = 0,
		UserHasRights = 1,
		NoRights = 2,
		UserIsBanned = 3,
		InvalidTaskID = 4,
		InvalidSession = 5,
		#region Aliases used by the website
		/// <summary>
		/// Each alias has the same value as its target, so Access == UserHasRights is true, and a
		/// switch cannot list an alias and its target as separate cases. ToString on such a value
		/// may give either name.
		/// </summary>
		Access = UserHasRights,
		Allowed = UserHasRights,
		Granted = UserHasRights,
		True = UserHasRights,
		Yes = UserHasRights,
		Denied = NoRights,
		NoAccess = NoRights
		#endregion
	}

	/// <summary>
	/// Tasks a user group can be given, the values are the task ids of the database
	/// </summary>
	public enum Task
	{
		#region Administration
		/// <summary>
		/// These values are the task ids in the database, so renumbering a member breaks the
		/// lookups. The groups start at 1000001, 1500001 and 2000001.
		/// </summary>
		UserHasAdminRights = 1000001,
		UpdateSettings = 1000002,
		CreateCategory = 1000003,
		ModifyCategory = 1000004,
		DeleteCategory = 1000005,
		UpdateCategoryPermissions = 1000006,
		CreateForum = 1000007,
		AlterForum = 1000008,
		DeleteForum = 1000009,
		UpdateForumPermissions = 1000010,
		UserGroupView = 1000011,
		UserGroupCreate = 1000012,
		UserGroupUpdate = 1000013,
		UserGroupDelete = 1000014,
		ViewRanks = 1000015,
		CreateRanks = 1000016,
		ModifyRank = 1000017,
		DeleteRank = 1000018,
		ViewCensor = 1000019,
		CreateCensor = 1000020,
		DeleteCensor = 1000021,
		UserModify = 1000022,
		ChangeAllUserPasswords = 1000023,
		SignupNotifications = 1000024,
		BanUsers = 1000025,
		UnBanUsers = 1000026,
		DeleteUser = 1000027,
		#endregion
		#region Moderation
		TopicStick = 1500001,
		TopicClose = 1500002,
		TopicMove = 1500003,
		TopicDelete = 1500004,
		DeletePosts = 1500005,
		EditAllPosts = 1500006,
		#endregion
		#region Members
		ViewCategory = 2000001,
		ViewForum = 2000002,
		ReadForum = 2000003,
		PostToForum = 2000004,
		CreateTopicForum = 2000005,
		EditOwnPost = 2000006,
		DeleteOwnPost = 2000007,
		SubscribeToTopic = 2000008,
		SubscribeToForum = 2000009,
		SearchBoard = 2000010,
		ViewUserProfiles = 2000011,
		ListUsers = 2000012,
		ViewStats = 2000013,
		ViewOnlineUsers = 2000014,
		CreateNewUser = 2000015,
		UpdateSignature = 2000016,
		ChangeUserName = 2000017,
		UpdateDisplayOptions = 2000018,
		UpdateGeneralOptions = 2000019
		#endregion
	}

	/// <summary>
	/// Sort order of a user search
	/// </summary>
	public enum UserSearchCriteria
	{
		UserName = 0,
		Registered = 1,
		PostCount = 2,
		LastVisit = 3
	}

	/// <summary>
	/// Type of a user group
	/// </summary>
	public enum UserGroupType
	{
		Normal = 0,
		Special = 1
	}

	/// <summary>
	/// Feed formats
	/// </summary>
	public enum FeedType
	{
		None = 0,
		RSS = 1,
		Atom = 2,
		/// <summary>
		/// Disabled equals None, and the versioned names equal RSS and Atom.
		/// </summary>
		Disabled = None,
		RSS_20 = RSS,
		Atom_10 = Atom
	}

	/// <summary>
	/// Levels a feed can be published at
	/// </summary>
	public enum FeedCategory
	{
		Board = 0,
		Category = 1,
		Forum = 2
	}
}
