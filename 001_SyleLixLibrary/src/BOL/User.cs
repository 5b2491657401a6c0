/*
 * Holds one forum member's profile and answers permission questions about that member by asking
 * the data layer through a stored UserSession. The constructor fills every field at once and runs
 * a few values through Utils.ValidateParam first. Grouped updates (general options, display
 * options, signature) all follow one pattern. They validate the arguments, check a permission,
 * remember the old field values, write the new ones, hand the whole object to the data layer, and
 * restore the old values if that call throws. Each Perm property looks up its right on first read
 * and keeps any defined answer for the life of the instance, so later permission changes made
 * elsewhere are not seen by an existing object.
 */
using System;
using SyleLix.Library.Utilities;
using SyleLix.Library.DAL;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Enums;
using SyleLix.Library.Objects;


namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Profile values enter through the constructor. Some properties have plain setters that only
	/// store the value and call the base class's Changed, while UserName and the Update methods
	/// write to the data layer straight away.
	/// </summary>
	public class User : BaseBOLObject
	{
		#region "Private Variables"
		/// <summary>
		/// This session is passed to every data-layer call and permission lookup in this class. The
		/// constructor stores it without a null check, and several methods read permissions from
		/// the session's UserDetails rather than from this instance.
		/// </summary>
		private UserSession _session;
		private long _id;
		private string _username;
		private string _email;
		private bool _active;
		private string _title;
		/// <summary>
		/// Backs the Name property; the constructor and UpdateGeneralOptions both fill it from
		/// ValidateParam output.
		/// </summary>
		private string _realname;
		/// <summary>
		/// DOB has no public setter; only the constructor and UpdateGeneralOptions change it.
		/// </summary>
		private DateTime _dob;
		private string _url;
		private string _avatar;
		private string _location;
		private string _signature;
		private bool _showsig;
		private string _language;
		private string _style;
		/// <summary>
		/// Post and topic counts are read-only here, and nothing in this class increments them.
		/// </summary>
		private int _postcount;
		private int _topiccount;
		private DateTime _lastpost;
		private DateTime _registered;
		private string _signupip;
		private DateTime _lastvisit;
		/// <summary>
		/// Starts equal to LastVisit and is moved forward only by MarkAllPostsAsRead, in memory.
		/// </summary>
		private DateTime _lastpostvisitdate;
		private string _notes;
		private string _rank;
		private bool _hideonlinestatus;
		#endregion
		#region "Permissions"
		/// <summary>
		/// Every permission cache starts as Undefined, which the Perm getters treat as "not yet
		/// asked". Any other value is returned without another data-layer query.
		/// </summary>
		private PermissionResult _permCreateCensor = PermissionResult.Undefined;
		private PermissionResult _permDeleteCensor = PermissionResult.Undefined;
		private PermissionResult _permViewCensor = PermissionResult.Undefined;
		private PermissionResult _permUpdateCategoryPermissions = PermissionResult.Undefined;
		private PermissionResult _permUpdateForumPermissions = PermissionResult.Undefined;
		private PermissionResult _permViewRanks = PermissionResult.Undefined;
		private PermissionResult _permCreateRanks = PermissionResult.Undefined;
		private PermissionResult _permDeleteRank = PermissionResult.Undefined;
		private PermissionResult _permModifyRank = PermissionResult.Undefined;
		private PermissionResult _permCreateCategory = PermissionResult.Undefined;
		private PermissionResult _permModifyCategory = PermissionResult.Undefined;
		private PermissionResult _permDeleteCategory = PermissionResult.Undefined;
		private PermissionResult _permCreateForum = PermissionResult.Undefined;
		private PermissionResult _permDeleteForum = PermissionResult.Undefined;
		private PermissionResult _permAlterForum = PermissionResult.Undefined;
		private PermissionResult _permCreateTopicForum = PermissionResult.Undefined;
		private PermissionResult _permUpdateSettings = PermissionResult.Undefined;
		private PermissionResult _permUserHasAdminRights = PermissionResult.Undefined;
		private PermissionResult _permUserGroupView = PermissionResult.Undefined;
		private PermissionResult _permUserGroupUpdate = PermissionResult.Undefined;
		private PermissionResult _permUserGroupCreate = PermissionResult.Undefined;
		private PermissionResult _permUserGroupDelete = PermissionResult.Undefined;
		private PermissionResult _permUserModify = PermissionResult.Undefined;
		private PermissionResult _permChangeAllUserPasswords = PermissionResult.Undefined;
		private PermissionResult _permSignupNotifications = PermissionResult.Undefined;
		private PermissionResult _permBanUsers = PermissionResult.Undefined;
		private PermissionResult _permUnBanUsers = PermissionResult.Undefined;
		private PermissionResult _permSearchBoard = PermissionResult.Undefined;
		private PermissionResult _permDeleteUser = PermissionResult.Undefined;
		private PermissionResult _permDeletePosts = PermissionResult.Undefined;
		private PermissionResult _permViewUserProfiles = PermissionResult.Undefined;
		private PermissionResult _permTopicStick = PermissionResult.Undefined;
		private PermissionResult _permTopicClose = PermissionResult.Undefined;
		private PermissionResult _permTopicDelete = PermissionResult.Undefined;
		private PermissionResult _permTopicMove = PermissionResult.Undefined;
		private PermissionResult _permListUsers = PermissionResult.Undefined;
		private PermissionResult _permViewCategory = PermissionResult.Undefined;
		private PermissionResult _permViewForum = PermissionResult.Undefined;
		private PermissionResult _permReadForum = PermissionResult.Undefined;
		private PermissionResult _permPostToForum = PermissionResult.Undefined;
		private PermissionResult _permDeleteOwnPost = PermissionResult.Undefined;
		private PermissionResult _permViewStats = PermissionResult.Undefined;
		private PermissionResult _permCreateNewUser = PermissionResult.Undefined;
		private PermissionResult _permUpdateSignature = PermissionResult.Undefined;
		private PermissionResult _permChangeUserName = PermissionResult.Undefined;
		private PermissionResult _permUpdateDisplayOptions = PermissionResult.Undefined;
		private PermissionResult _permUpdateGeneralOptions = PermissionResult.Undefined;
		private PermissionResult _permSubscribeToTopic = PermissionResult.Undefined;
		private PermissionResult _permSubscribeToForum = PermissionResult.Undefined;
		private PermissionResult _permEditOwnPost = PermissionResult.Undefined;
		private PermissionResult _permViewOnlineUsers = PermissionResult.Undefined;
		private PermissionResult _permEditAllPosts = PermissionResult.Undefined;
		#endregion
		#region Constructors
		/// <summary>
		/// All profile values arrive in one call. Many neighbouring parameters share a type (runs
		/// of strings and DateTimes), so a swapped pair of arguments still compiles and silently
		/// lands in the wrong fields.
		/// </summary>
		public User(UserSession Session, long UserID, string UserName, string UserEMail, bool UserActive, string UserTitle, string UserRealName, DateTime DOB, string UserURL, string UserAvatar, string UserLocation, string UserSignature, bool ShowSig, string UserLanguage, string UserStyle, int UserPostCount, int UserTopicCount, DateTime LastPost, DateTime DateRegistered, string SignupIP, DateTime LastVisit, string AdminNotes, string Rank, bool HideUserOnlineStatus)
		{
			// A fresh Utils instance is created for each call that validates input.
			Utils u = new Utils();

			// For these five values the field is filled from ValidateParam's out parameter, not
			// directly from the argument, so whatever ValidateParam returns is what gets stored.
			// The numeric argument (100, 100, 50, 15) travels along with the name and value.
			u.ValidateParam("UserID", UserID, out _id);
			u.ValidateParam("UserName", UserName, 100, out _username);
			u.ValidateParam("UserEMail", UserEMail, 100, out _email);
			// The title and the remaining values are copied straight into their fields with no
			// checks.
			this._title = UserTitle;
			u.ValidateParam("UserRealName", UserRealName, 50, out _realname);
			u.ValidateParam("SignupIP", SignupIP, 15, out _signupip);
			this._session = Session;
			this._dob = DOB;
			this._url = UserURL;
			this._avatar = UserAvatar;
			this._location = UserLocation;
			this._signature = UserSignature;
			this._showsig = ShowSig;
			this._active = UserActive;
			this._language = UserLanguage;
			this._style = UserStyle;
			this._postcount = UserPostCount;
			this._topiccount = UserTopicCount;
			this._lastpost = LastPost;
			this._registered = DateRegistered;
			this._lastvisit = LastVisit;
			// Initialised from LastVisit rather than from a separate argument, so the two dates
			// match until MarkAllPostsAsRead is called.
			this._lastpostvisitdate = LastVisit;
			this._notes = AdminNotes;
			this._rank = Rank;
			this._hideonlinestatus = HideUserOnlineStatus;
		}

		#endregion
		#region "Properties"
		/// <summary>
		/// ID is set once in the constructor from ValidateParam output and has no setter.
		/// </summary>
		public long ID {
			get {
				return _id;
			}
		}
		public string Rank {
			get {
				return _rank;
			}
		}

		/// <summary>
		/// Unlike the other setters, this one writes to the data layer before updating the field.
		/// If the data-layer call throws, _username keeps its old value.
		/// </summary>
		public string UserName {
			get {
				return _username;
			}
			set {
				// The blank check runs before the permission check, so an empty or null name fails
				// with UserException even for a user without the right.
				if ((value == "") || (value == null))
					throw new UserException("Username can not be blank");
				// The permission is read from the session's UserDetails, not from this instance.
				// Only an explicit NoRights blocks the change; Undefined or UserHasRights both let
				// it through.
				if (_session.UserDetails.PermChangeUserName == PermissionResult.NoRights)
					throw new ForumNoPermission("You do not have permission to change your username");
				// No Changed() call follows, since the new name has already been sent to the data
				// layer here.
				DALHelper.GetDatabase().UserChangeUserName(_session, value);
				this._username = value;
			}
		}

		public DateTime LastVisit {
			get {
				return _lastvisit;
			}
		}

		public DateTime LastVisitPostDate {
			get {
				return _lastpostvisitdate;
			}
		}

		public string EMail {
			get {
				return _email;
			}
			// Only stores the value and calls Changed. No validation or database write happens
			// here, unlike UpdateGeneralOptions, which sets the same field.
			set {
				this._email = value;
				Changed();
			}
		}

		public string Name {
			get {
				return _realname;
			}
			set {
				this._realname = value;
				Changed();
			}
		}

		public string Title {
			get {
				return _title;
			}
		}

		/// <summary>
		/// Like EMail, this setter only stores the value and calls Changed.
		/// </summary>
		public bool Active {
			get {
				return _active;
			}
			set {
				this._active = value;
				Changed();
			}
		}

		public string URL {
			get {
				return _url;
			}
			set {
				this._url = value;
				Changed();
			}
		}

		public string Avatar {
			get {
				return _avatar;
			}
			set {
				this._avatar = value;
				Changed();
			}
		}

		public DateTime DOB {
			get {
				return _dob;
			}
		}

		public string Location {
			get {
				return _location;
			}
			set {
				this._location = value;
				Changed();
			}
		}

		/// <summary>
		/// ShowSignature and Signature have no setters; UpdateSignature changes them together.
		/// </summary>
		public bool ShowSignature {
			get {
				return _showsig;
			}
		}

		public string Signature {
			get {
				return _signature;
			}
		}

		public string Language {
			get {
				return _language;
			}
			// Routes through UpdateDisplayOptions with the current style. Setting Language alone
			// therefore also validates and re-saves the style and needs the display-options right,
			// and a failure leaves both values unchanged.
			set {
				UpdateDisplayOptions(value, _style);
			}
		}

		public string Style {
			get {
				return _style;
			}
			// Mirrors the Language setter, passing the current language alongside the new style.
			set {
				UpdateDisplayOptions(_language, value);
			}
		}

		public int PostCount {
			get {
				return _postcount;
			}
		}

		public int TopicCount {
			get {
				return _topiccount;
			}
		}

		public DateTime LastPost {
			get {
				return _lastpost;
			}
		}

		public DateTime Registered {
			get {
				return _registered;
			}
		}

		public string SignupIP {
			get {
				return _signupip;
			}
		}

		public string Notes {
			get {
				return _notes;
			}
			// Null is accepted. A non-null value longer than 300 characters throws a plain
			// Exception before anything is stored, so 300 characters pass and 301 fail.
			set {
				if (value != null && value.Length > 300)
					throw new Exception("Notes length can not exceed 300 characters");
				this._notes = value;
				Changed();
			}
		}

		/// <summary>
		/// Changed only through UpdateGeneralOptions, which saves it together with the other
		/// general options.
		/// </summary>
		public bool HideOnlineStatus {
            get {
                return this._hideonlinestatus;
            }
        }

		#endregion
		#region Permissions
		/// <summary>
		/// On the first read the field is Undefined, so VerifyUserPermissions is asked about
		/// Task.CreateCensor and the answer is stored. For example, a NoRights answer is returned
		/// now and on every later read without a new query. If the data layer itself answers
		/// Undefined, the next read queries again. Every Perm property below follows this pattern
		/// with its own field and Task value.
		/// </summary>
		public PermissionResult PermCreateCensor {
			get {
				if (_permCreateCensor == PermissionResult.Undefined) {
					_permCreateCensor = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateCensor);
					return _permCreateCensor;
				} else {
					return _permCreateCensor;
				}
			}
		}

		public PermissionResult PermDeleteCensor {
			get {
				if (_permDeleteCensor == PermissionResult.Undefined) {
						_permDeleteCensor = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteCensor);
						return _permDeleteCensor;
					} else {
					return _permDeleteCensor;
				}
			}
		}

		public PermissionResult PermViewCensor {
			get {
				if (_permViewCensor == PermissionResult.Undefined) {
						_permViewCensor = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewCensor);
						return _permViewCensor;
					} else {
					return _permViewCensor;
				}
			}
		}

		public PermissionResult PermUpdateCategoryPermissions {
			get {
				if (_permUpdateCategoryPermissions == PermissionResult.Undefined) {
						_permUpdateCategoryPermissions = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateCategoryPermissions);
						return _permUpdateCategoryPermissions;
					} else {
					return _permUpdateCategoryPermissions;
				}
			}
		}

		public PermissionResult PermUpdateForumPermissions {
			get {
				if (_permUpdateForumPermissions == PermissionResult.Undefined) {
						_permUpdateForumPermissions = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateForumPermissions);
						return _permUpdateForumPermissions;
					} else {
					return _permUpdateForumPermissions;
				}
			}
		}

		public PermissionResult PermViewRanks {
			get {
				if (_permViewRanks == PermissionResult.Undefined) {
						_permViewRanks = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewRanks);
						return _permViewRanks;
					} else {
					return _permViewRanks;
				}
			}
		}

		public PermissionResult PermCreateRanks {
			get {
				if (_permCreateRanks == PermissionResult.Undefined) {
						_permCreateRanks = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateRanks);
						return _permCreateRanks;
					} else {
					return _permCreateRanks;
				}
			}
		}

		public PermissionResult PermDeleteRank {
			get {
				if (_permDeleteRank == PermissionResult.Undefined) {
						_permDeleteRank = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteRank);
						return _permDeleteRank;
					} else {
					return _permDeleteRank;
				}
			}
		}

		public PermissionResult PermModifyRank {
			get {
				if (_permModifyRank == PermissionResult.Undefined) {
						_permModifyRank = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ModifyRank);
						return _permModifyRank;
					} else {
					return _permModifyRank;
				}
			}
		}

		public PermissionResult PermCreateCategory {
			get {
				if (_permCreateCategory == PermissionResult.Undefined) {
						_permCreateCategory = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateCategory);
						return _permCreateCategory;
					} else {
					return _permCreateCategory;
				}
			}
		}

		public PermissionResult PermModifyCategory {
			get {
				if (_permModifyCategory == PermissionResult.Undefined) {
						_permModifyCategory = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ModifyCategory);
						return _permModifyCategory;
					} else {
					return _permModifyCategory;
				}
			}
		}

		public PermissionResult PermDeleteCategory {
			get {
				if (_permDeleteCategory == PermissionResult.Undefined) {
						_permDeleteCategory = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteCategory);
						return _permDeleteCategory;
					} else {
					return _permDeleteCategory;
				}
			}
		}

		public PermissionResult PermCreateForum {
			get {
				if (_permCreateForum == PermissionResult.Undefined) {
						_permCreateForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateForum);
						return _permCreateForum;
					} else {
					return _permCreateForum;
				}
			}
		}

		public PermissionResult PermDeleteForum {
			get {
				if (_permDeleteForum == PermissionResult.Undefined) {
						_permDeleteForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteForum);
						return _permDeleteForum;
					} else {
					return _permDeleteForum;
				}
			}
		}

		public PermissionResult PermAlterForum {
			get {
				if (_permAlterForum == PermissionResult.Undefined) {
						_permAlterForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.AlterForum);
						return _permAlterForum;
					} else {
					return _permAlterForum;
				}
			}
		}

		public PermissionResult PermCreateTopicForum {
			get {
				if (_permCreateTopicForum == PermissionResult.Undefined) {
						_permCreateTopicForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateTopicForum);
						return _permCreateTopicForum;
					} else {
					return _permCreateTopicForum;
				}
			}
		}

		public PermissionResult PermUpdateSettings {
			get {
				if (_permUpdateSettings == PermissionResult.Undefined) {
						_permUpdateSettings = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateSettings);
						return _permUpdateSettings;
					} else {
					return _permUpdateSettings;
				}
			}
		}

		/// <summary>
		/// IsAdministrator relies on this lookup and counts only UserHasRights as administrator
		/// rights.
		/// </summary>
		public PermissionResult PermUserHasAdminRights {
			get {
				if (_permUserHasAdminRights == PermissionResult.Undefined) {
						_permUserHasAdminRights = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserHasAdminRights);
						return _permUserHasAdminRights;
					} else {
					return _permUserHasAdminRights;
				}
			}
		}

		public PermissionResult PermUserGroupView {
			get {
				if (_permUserGroupView == PermissionResult.Undefined) {
						_permUserGroupView = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserGroupView);
						return _permUserGroupView;
					} else {
					return _permUserGroupView;
				}
			}
		}

		public PermissionResult PermUserGroupUpdate {
			get {
				if (_permUserGroupUpdate == PermissionResult.Undefined) {
						_permUserGroupUpdate = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserGroupUpdate);
						return _permUserGroupUpdate;
					} else {
					return _permUserGroupUpdate;
				}
			}
		}

		public PermissionResult PermUserGroupCreate {
			get {
				if (_permUserGroupCreate == PermissionResult.Undefined) {
						_permUserGroupCreate = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserGroupCreate);
						return _permUserGroupCreate;
					} else {
					return _permUserGroupCreate;
				}
			}
		}

		public PermissionResult PermUserGroupDelete {
			get {
				if (_permUserGroupDelete == PermissionResult.Undefined) {
						_permUserGroupDelete = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserGroupDelete);
						return _permUserGroupDelete;
					} else {
					return _permUserGroupDelete;
				}
			}
		}

		public PermissionResult PermUserModify {
			get {
				if (_permUserModify == PermissionResult.Undefined) {
						_permUserModify = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UserModify);
						return _permUserModify;
					} else {
					return _permUserModify;
				}
			}
		}

		public PermissionResult PermChangeAllUserPasswords {
			get {
				if (_permChangeAllUserPasswords == PermissionResult.Undefined) {
						_permChangeAllUserPasswords = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ChangeAllUserPasswords);
						return _permChangeAllUserPasswords;
					} else {
					return _permChangeAllUserPasswords;
				}
			}
		}

		public PermissionResult PermSignupNotifications {
			get {
				if (_permSignupNotifications == PermissionResult.Undefined) {
						_permSignupNotifications = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.SignupNotifications);
						return _permSignupNotifications;
					} else {
					return _permSignupNotifications;
				}
			}
		}

		public PermissionResult PermBanUsers {
			get {
				if (_permBanUsers == PermissionResult.Undefined) {
						_permBanUsers = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.BanUsers);
						return _permBanUsers;
					} else {
					return _permBanUsers;
				}
			}
		}

		public PermissionResult PermUnBanUsers {
			get {
				if (_permUnBanUsers == PermissionResult.Undefined) {
						_permUnBanUsers = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UnBanUsers);
						return _permUnBanUsers;
					} else {
					return _permUnBanUsers;
				}
			}
		}

		public PermissionResult PermSearchBoard {
			get {
				if (_permSearchBoard == PermissionResult.Undefined) {
						_permSearchBoard = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.SearchBoard);
						return _permSearchBoard;
					} else {
					return _permSearchBoard;
				}
			}
		}

		public PermissionResult PermDeleteUser {
			get {
				if (_permDeleteUser == PermissionResult.Undefined) {
						_permDeleteUser = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteUser);
						return _permDeleteUser;
					} else {
					return _permDeleteUser;
				}
			}
		}

		public PermissionResult PermDeletePosts {
			get {
				if (_permDeletePosts == PermissionResult.Undefined) {
						_permDeletePosts = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeletePosts);
						return _permDeletePosts;
					} else {
					return _permDeletePosts;
				}
			}
		}

		public PermissionResult PermViewUserProfiles {
			get {
				if (_permViewUserProfiles == PermissionResult.Undefined) {
						_permViewUserProfiles = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewUserProfiles);
						return _permViewUserProfiles;
					} else {
					return _permViewUserProfiles;
				}
			}
		}

		public PermissionResult PermTopicStick {
			get {
				if (_permTopicStick == PermissionResult.Undefined) {
						_permTopicStick = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.TopicStick);
						return _permTopicStick;
					} else {
					return _permTopicStick;
				}
			}
		}

		public PermissionResult PermTopicClose {
			get {
				if (_permTopicClose == PermissionResult.Undefined) {
						_permTopicClose = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.TopicClose);
						return _permTopicClose;
					} else {
					return _permTopicClose;
				}
			}
		}

		public PermissionResult PermTopicDelete {
			get {
				if (_permTopicDelete == PermissionResult.Undefined) {
						_permTopicDelete = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.TopicDelete);
						return _permTopicDelete;
					} else {
					return _permTopicDelete;
				}
			}
		}

		public PermissionResult PermTopicMove {
			get {
				if (_permTopicMove == PermissionResult.Undefined) {
						_permTopicMove = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.TopicMove);
						return _permTopicMove;
					} else {
					return _permTopicMove;
				}
			}
		}

		public PermissionResult PermListUsers {
			get {
				if (_permListUsers == PermissionResult.Undefined) {
						_permListUsers = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ListUsers);
						return _permListUsers;
					} else {
					return _permListUsers;
				}
			}
		}

		public PermissionResult PermViewCategory {
			get {
				if (_permViewCategory == PermissionResult.Undefined) {
						_permViewCategory = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewCategory);
						return _permViewCategory;
					} else {
					return _permViewCategory;
				}
			}
		}

		public PermissionResult PermViewForum {
			get {
				if (_permViewForum == PermissionResult.Undefined) {
						_permViewForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewForum);
						return _permViewForum;
					} else {
					return _permViewForum;
				}
			}
		}

		public PermissionResult PermReadForum {
			get {
				if (_permReadForum == PermissionResult.Undefined) {
						_permReadForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ReadForum);
						return _permReadForum;
					} else {
					return _permReadForum;
				}
			}
		}

		public PermissionResult PermPostToForum {
			get {
				if (_permPostToForum == PermissionResult.Undefined) {
						_permPostToForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.PostToForum);
						return _permPostToForum;
					} else {
					return _permPostToForum;
				}
			}
		}

		public PermissionResult PermDeleteOwnPost {
			get {
				if (_permDeleteOwnPost == PermissionResult.Undefined) {
						_permDeleteOwnPost = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.DeleteOwnPost);
						return _permDeleteOwnPost;
					} else {
					return _permDeleteOwnPost;
				}
			}
		}

		public PermissionResult PermViewStats {
			get {
				if (_permViewStats == PermissionResult.Undefined) {
						_permViewStats = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewStats);
						return _permViewStats;
					} else {
					return _permViewStats;
				}
			}
		}

		public PermissionResult PermCreateNewUser {
			get {
				if (_permCreateNewUser == PermissionResult.Undefined) {
						_permCreateNewUser = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.CreateNewUser);
						return _permCreateNewUser;
					} else {
					return _permCreateNewUser;
				}
			}
		}

		/// <summary>
		/// UpdateSignature reads this through the session's UserDetails, which is not necessarily
		/// this instance.
		/// </summary>
		public PermissionResult PermUpdateSignature {
			get {
				if (_permUpdateSignature == PermissionResult.Undefined) {
						_permUpdateSignature = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateSignature);
						return _permUpdateSignature;
					} else {
					return _permUpdateSignature;
				}
			}
		}

		/// <summary>
		/// The UserName setter reads this on the session's UserDetails object and blocks only on
		/// NoRights.
		/// </summary>
		public PermissionResult PermChangeUserName {
			get {
				if (_permChangeUserName == PermissionResult.Undefined) {
						_permChangeUserName = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ChangeUserName);
						return _permChangeUserName;
					} else {
					return _permChangeUserName;
				}
			}
		}

		/// <summary>
		/// UpdateDisplayOptions also reads this from the session's UserDetails rather than from
		/// this instance, and requires exactly UserHasRights.
		/// </summary>
		public PermissionResult PermUpdateDisplayOptions {
			get {
				if (_permUpdateDisplayOptions == PermissionResult.Undefined) {
						_permUpdateDisplayOptions = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateDisplayOptions);
						return _permUpdateDisplayOptions;
					} else {
					return _permUpdateDisplayOptions;
				}
			}
		}

		/// <summary>
		/// UpdateGeneralOptions reads this one from this instance itself and requires exactly
		/// UserHasRights.
		/// </summary>
		public PermissionResult PermUpdateGeneralOptions {
			get {
				if (_permUpdateGeneralOptions == PermissionResult.Undefined) {
						_permUpdateGeneralOptions = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.UpdateGeneralOptions);
						return _permUpdateGeneralOptions;
					} else {
					return _permUpdateGeneralOptions;
				}
			}
		}

		public PermissionResult PermSubscribeToTopic {
			get {
				if (_permSubscribeToTopic == PermissionResult.Undefined) {
						_permSubscribeToTopic = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.SubscribeToTopic);
						return _permSubscribeToTopic;
					} else {
					return _permSubscribeToTopic;
				}
			}
		}

		public PermissionResult PermSubscribeToForum {
			get {
				if (_permSubscribeToForum == PermissionResult.Undefined) {
						_permSubscribeToForum = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.SubscribeToForum);
						return _permSubscribeToForum;
					} else {
					return _permSubscribeToForum;
				}
			}
		}

		public PermissionResult PermEditOwnPost {
			get {
				if (_permEditOwnPost == PermissionResult.Undefined) {
						_permEditOwnPost = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.EditOwnPost);
						return _permEditOwnPost;
					} else {
					return _permEditOwnPost;
				}
			}
		}
		public PermissionResult PermEditAllPosts {
			get {
				if (_permEditAllPosts == PermissionResult.Undefined) {
						_permEditAllPosts = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.EditAllPosts);
						return _permEditAllPosts;
					} else {
					return _permEditAllPosts;
				}
			}
		}

		public PermissionResult PermViewOnlineUsers {
			get {
				if (_permViewOnlineUsers == PermissionResult.Undefined) {
						_permViewOnlineUsers = DALHelper.GetDatabase().VerifyUserPermissions(this._session, Task.ViewOnlineUsers);
						return _permViewOnlineUsers;
					} else {
					return _permViewOnlineUsers;
				}
			}
		}
		#endregion
		#region "Methods"
		/// <summary>
		/// The Subscribe flag is passed straight to the data layer, so this one method handles both
		/// true and false. Only a null forum is rejected here, with ForumException.
		/// </summary>
		public void SubscribeToForum(Forum forum, bool Subscribe)
		{
			if (forum == null)
				throw new ForumException("Invalid Forum");
			DALHelper.GetDatabase().UserSubscribeToForum(_session, forum, this, Subscribe);
		}

		/// <summary>
		/// Only NewPassword goes through ValidateParam. The comparison then checks the validated
		/// value against ConfirmPassword exactly as given, using ordinal string equality, so any
		/// difference in case or whitespace counts as a mismatch.
		/// </summary>
		public void ChangePassword(string NewPassword, string ConfirmPassword)
		{
			Utils u = new Utils();
			u.ValidateParam("NewPassword", NewPassword, 25, out NewPassword);
			if ((NewPassword) != (ConfirmPassword))
				throw new ArgumentException("New and confirmation Passwords do not match");
			// The data-layer call gets the session and the validated password; nothing is stored
			// on this object.
			DALHelper.GetDatabase().UserChangePassword(this._session, null, NewPassword);
		}

		/// <summary>
		/// Queries the data layer on every call; the result is not cached the way permissions are.
		/// </summary>
		public bool SubScribedToForum(Forum forum)
		{
			if (forum == null)
				throw new ForumException("Invalid Forum");
			return DALHelper.GetDatabase().UserSubscribedToForum(this._session, this, forum);
		}

		/// <summary>
		/// Validation runs before the permission check, so invalid input fails even for a user
		/// without rights. URL, Avatar, DOB and HideOnlineStatus are not passed through
		/// ValidateParam.
		/// </summary>
		public void UpdateGeneralOptions(string EMail, string RealName, DateTime DOB, string URL, string Avatar, string Location, bool HideOnlineStatus)
		{
			Utils u = new Utils();
			// Each ValidateParam call overwrites its own parameter through out, so the assignments
			// further down use the validated values.
			u.ValidateParam("EMail", EMail, 100, out EMail);
			u.ValidateParam("RealName", RealName, 40, out RealName);
			u.ValidateParam("Location", Location, 40, out Location);

			// Requires exactly UserHasRights, read from this instance; NoRights and Undefined both
			// throw.
			if (this.PermUpdateGeneralOptions != PermissionResult.UserHasRights)
				throw new UserException("User does not have rights to change general options");
			// Snapshots every field this method touches, so the fields can be rolled back if the
			// save fails.
			string oEMail = _email;
			string oRealName = _realname;
			string oURL = _url;
			string oAvatar = _avatar;
			string oLocation = _location;
			DateTime oDOB = _dob;
            bool oHideOnlineStatus = this._hideonlinestatus;

			// The fields are written before the save because the data layer receives the object
			// itself, not the separate values, and takes the new values from it.
			this._dob = DOB;
			this._realname = RealName;
			this._url = URL;
			this._avatar = Avatar;
			this._location = Location;
			this._email = EMail;

			this._hideonlinestatus = HideOnlineStatus;

			// On any exception the old values are restored and a UserException carrying only the
			// original message is thrown. The in-memory object thus matches what was last saved,
			// but the original exception type and stack trace are not kept.
			try {
				DALHelper.GetDatabase().UserUpdateGeneralOptions(this._session, this);
			} catch (Exception ex) {
				this._email = oEMail;
				this._realname = oRealName;
				this._url = oURL;
				this._avatar = oAvatar;
				this._location = oLocation;
				this._dob = oDOB;

                this._hideonlinestatus = oHideOnlineStatus;

				throw new UserException(ex.Message);
			}
		}

		/// <summary>
		/// Both the Language and Style setters end up here. The two values are validated,
		/// permission-checked, saved together and rolled back together.
		/// </summary>
		public void UpdateDisplayOptions(string Language, string Style)
		{
			Utils u = new Utils();
			u.ValidateParam("Language", Language, 25, out Language);
			u.ValidateParam("Style", Style, 25, out Style);


			// Requires exactly UserHasRights on the session's UserDetails; NoRights and Undefined
			// both throw.
			if (this._session.UserDetails.PermUpdateDisplayOptions != PermissionResult.UserHasRights)
				throw new UserException("User does not have rights to change display options");
			string oLanguage = _language;
			string oStyle = _style;
			this._language = Language;
			this._style = Style;
			// Uses the same rollback as UpdateGeneralOptions: both fields are restored, then the
			// error is rethrown as UserException with the message only.
			try {
				DALHelper.GetDatabase().UserUpdateDisplayOptions(this._session, this);
			} catch (Exception ex) {
				this._style = oStyle;
				this._language = oLanguage;
				throw new UserException(ex.Message);
			}
		}

		/// <summary>
		/// A blank signature is rejected only when ShowSignature is true. Hiding the signature
		/// while clearing it to an empty string is allowed.
		/// </summary>
		public void UpdateSignature(bool ShowSignature, string Signature)
		{
			if (ShowSignature && Signature.Length == 0)
				throw new UserException("Singature can not be blank");
			// Checked after the blank test. It reads the session's UserDetails and requires
			// exactly UserHasRights.
			if (this._session.UserDetails.PermUpdateSignature != PermissionResult.UserHasRights)
				throw new UserException("User does not have rights to change signature");
			bool oShowSignature = _showsig;
			string oSignature = _signature;
			this._showsig = ShowSignature;
			this._signature = Signature;
			// On failure both the flag and the text are restored before the UserException is
			// thrown.
			try {
				DALHelper.GetDatabase().UserUpdateSignature(this._session, this);
			} catch (Exception ex) {
				this._showsig = oShowSignature;
				this._signature = oSignature;
				throw new UserException(ex.Message);
			}
		}

		/// <summary>
		/// Only the session is sent, and this object's fields are not changed.
		/// </summary>
		public void UpdateOnlineStatus()
		{
			DALHelper.GetDatabase().UserUpdateOnlineStatus(this._session);
		}

		/// <summary>
		/// Sets the date to the local DateTime.Now in memory only. Nothing is sent to the data
		/// layer, so the new value lasts only as long as this instance.
		/// </summary>
		public void MarkAllPostsAsRead()
		{
			this._lastpostvisitdate = DateTime.Now;
		}

		/// <summary>
		/// Fetched fresh through the session on every call, with no caching.
		/// </summary>
		public UserGroups UserGroupsAssigned()
		{
			return DALHelper.GetDatabase().UserUserGroupsGet(this._session);
		}

		/// <summary>
		/// Like UserGroupsAssigned, this makes a new data-layer query on each call.
		/// </summary>
		public Forums UserForums()
		{
			return DALHelper.GetDatabase().UserForumsGet(this._session);
		}

		/// <summary>
		/// Only UserHasRights counts, so NoRights or an Undefined answer returns false. The first
		/// call triggers the admin-rights lookup if it has not run yet.
		/// </summary>
		public bool IsAdministrator()
		{
			return (this.PermUserHasAdminRights == PermissionResult.UserHasRights);
		}

		#endregion

		public override void Save()
		{
			throw new Exception("Not Implemented");
		}

		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}
	}
}
