using System;
using SyleLix.Library.Objects;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for UserGroup.
	/// </summary>
	public class UserGroup : BaseBOLObject
	{
		#region Properties

		/// <summary>
		/// Set or Get the title for the UserGroup
		/// </summary>
		private string _title;
		/// <summary>
		/// Set or Get whether the UserGroup is active
		/// </summary>
		public bool Active
		{
			get{ return _active; }
			set{ _active = value; }
		}
		private bool _active;
		/// <summary>
		/// Get the type of group
		/// </summary>
		public SyleLix.Library.Enums.UserGroupType GroupType
		{
			get{ return _grouptype; }
		}
		private SyleLix.Library.Enums.UserGroupType _grouptype;
		/// <summary>
		/// Get the BoardID this group belongs to
		/// </summary>
		public long BoardID
		{
			get{return _boardid;}
		}
		private long _boardid;

		/// <summary>
		/// Get the ID for the UserGroup
		/// </summary>
		public long ID
		{
			get{ return _id; }
		}
		private long _id;

		/// <summary>
		/// Set or Get the title for the UserGroup
		/// </summary>
		public string Title
		{
			get{ return _title; }
			set{ _title = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for UserGroup
		/// </summary>
		/// <param name="BoardID">Board ID</param>
		/// <param name="ID">Group ID</param>
		/// <param name="Title">Group title</param>
		/// <param name="Active">Whether the group is active</param>
		/// <param name="GroupType">Type of group</param>
		public UserGroup(long BoardID, long ID,string Title,bool Active, SyleLix.Library.Enums.UserGroupType GroupType)
		{
			_boardid = BoardID;
			_id = ID;
			_title = Title;
			_active = Active;
			_grouptype = GroupType;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Lazily loaded member list for this group. Null means not loaded yet; UserAdd and
		/// UserRemove reset it to null so the next Users call reloads from the database.
		/// </summary>
		private Users _users;
		/// <summary>
		/// Get a collection of the Users in this group
		/// </summary>
		/// <param name="Session">Session</param>
		/// <returns>Users</returns>
		public Users Users(UserSession Session)
		{
			// Only the first call queries the database. Later calls return the same collection,
			// whatever Session is passed, until the cache is reset.
			if(_users == null)
				_users = DAL.DALHelper.GetDatabase().UserGroupUsers(Session, this);
			return _users;
		}

		/// <summary>
		/// Save the object
		/// </summary>
		public override void Save()
		{
			throw new Exception("Not Implemented");
		}

		/// <summary>
		/// Refresh the object 
		/// </summary>
		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}

		/// <summary>
		/// Add a user to this private group
		/// </summary>
		/// <param name="Session">Session</param>
		/// <param name="user">User</param>
		public void UserAdd(UserSession Session, User user)
		{
			DAL.DALHelper.GetDatabase().UserGroupUserAdd(Session, this, user);
			// The cache is cleared only after the database call returns, so a failed add leaves
			// the previously loaded list in place.
			_users = null;
		}

		/// <summary>
		/// Remove a user from this private group
		/// </summary>
		/// <param name="Session">Session</param>
		/// <param name="user">User</param>
		public void UserRemove(UserSession Session, User user)
		{
			DAL.DALHelper.GetDatabase().UserGroupUserRemove(Session, this, user);
			// Same order as UserAdd: a failed removal keeps the cached list.
			_users = null;
		}
		/// <summary>
		/// check a user to see if they are a member of this group
		/// </summary>
		/// <param name="Session">Session</param>
		/// <param name="user">User</param>
		/// <returns>bool</returns>
		public bool UserIsAssigned(UserSession Session, User user)
		{
			// Always asks the database and ignores the cached _users list, so it reflects changes
			// made since the list was loaded.
			return DAL.DALHelper.GetDatabase().UserGroupUserIsMember(Session, this, user);
		}
		#endregion
	}
}
