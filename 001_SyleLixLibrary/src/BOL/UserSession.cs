using System;
using SyleLix.Library.DAL;
using SyleLix.Library.Enums;
using SyleLix.Library.Objects;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for UserSession.
	/// </summary>
	public class UserSession : SyleLix.Library.Objects.BaseBOLObject
	{

		public string SessionID
		{
			get{ return _sessionid; }
		}
		private string _sessionid;
		

		/// <summary>
		/// Category cache. It stays null unless the session was created with UseInternalCache, so
		/// without that flag every read of UserCategories queries the database.
		/// </summary>
		private Categories _categories = null;

		public User UserDetails
		{
			get{ return _userdetails; }
		}
		private User _userdetails;

		public bool IsLoggedIn
		{
			get{ return _isloggedin; }
		}
		private bool _isloggedin;

		public bool IsAdmin
		{
			// Relies on UserDetails loaded in the constructor; if UserGet returned no row this
			// property throws NullReferenceException.
			get{ return UserDetails.PermUserHasAdminRights == PermissionResult.UserHasRights;}
		}

		/// <summary>
		/// Shared by every session. Assigned on first construction or login and used only by
		/// Logout; other members call DALHelper.GetDatabase, which returns the same cached
		/// instance.
		/// </summary>
		private static SyleLix.Library.DAL.DatabaseBaseClass _database;
		private bool _useinternalcache;

		public Categories UserCategories
		{
			get
			{
				Categories cats = _categories;
				// With the cache enabled the first result is kept for the life of this session, so
				// later category changes are not seen through it.
				if(_categories == null)
				{
					cats = SyleLix.Library.DAL.DALHelper.GetDatabase().CategoriesGet(this);
					if(_useinternalcache)
						_categories = cats;
				}
				return cats;
			}
		}

		/// <summary>
		/// Constructing a session loads the user's details at once, costing one database call per
		/// instance.
		/// </summary>
		public UserSession(string SessionID, bool LoggedIn, bool UseInternalCache)
		{
			//Validate the Input
			if(SessionID == null || SessionID.Length == 0)
				throw new ArgumentOutOfRangeException("SessionID");
			
			//Create the Database Class the first time we instantiate Session
			if(_database == null)
				_database = SyleLix.Library.DAL.DALHelper.GetDatabase();
			
			//Assign the input to our local member variables
			_sessionid = SessionID;
			// LoggedIn is taken from the caller as given; the constructor does not check it
			// against the database.
			_isloggedin = LoggedIn;
			_useinternalcache = UseInternalCache;
			
			//Get the Details of the logged in user
			GetUserDetails();
		}
	
		/// <summary>
		/// Get the Details of the User from the Database
		/// </summary>
		private void GetUserDetails()
		{
			// UserID 0 asks for the user belonging to this session; the Firebird layer sends 0 as
			// an unassigned parameter.
			_userdetails = SyleLix.Library.DAL.DALHelper.GetDatabase().UserGet(this, 0);
		}

		public User GetUserDetails(long UserID)
		{
			return SyleLix.Library.DAL.DALHelper.GetDatabase().UserGet(this, UserID);
		}

		public void ValidateAccount(long UserID, string VerificationCode)
		{
			SyleLix.Library.DAL.DALHelper.GetDatabase().UserVerify(this, UserID, VerificationCode);
		}

		public void Logout()
		{
			// The database is told first, while SessionID still holds the session to end.
			// Afterwards SessionID is empty, a value the constructor would reject.
			_database.Logout(this);
			_sessionid = "";
			_isloggedin = false;
		}

		public bool UserIsBanned()
		{
			// A user counts as banned when the forum-alter permission on the loaded details
			// reports UserIsBanned.
			return _userdetails.PermAlterForum == PermissionResult.UserIsBanned;
		}

		public void UserCreate(string UserName, string Email, string RealName, string Location, string URL, string IPAddress)
		{
			Utilities.Utils utils = new SyleLix.Library.Utilities.Utils();
			// Each ValidateParam call writes its checked value back into the same argument, so the
			// database receives the validated strings. Location and URL are passed on unchanged
			// and are limited only by the parameter lengths in the Firebird layer.
			utils.ValidateParam("UserName",UserName, 100,out UserName);
			
			utils.ValidateParam("EMail",Email, 100,out Email);
			utils.ValidateParam("RealName",RealName, 40,out RealName);
			utils.ValidateParam("IPAddress",IPAddress, 15,out IPAddress);

			SyleLix.Library.DAL.DALHelper.GetDatabase().UserCreate(this, UserName, Email, RealName, Location, URL, IPAddress);
		}



		public static bool BoardExists(long BoardID)
		{
			return SyleLix.Library.DAL.DALHelper.GetDatabase().AdminBoardExists(BoardID);
		}

		public static void SendPasswordReminder(long BoardID, string EMail)
		{
			// An empty address is rejected with ArgumentNullException as well as a null one.
			if(EMail == null || EMail.Length == 0)
				throw new ArgumentNullException("EMail");
			// 100 matches the size of the e-mail parameter passed to the database.
			if(EMail.Length > 100)
				throw new ArgumentOutOfRangeException("EMail", "Maximum length is 100 chars");
			DAL.DALHelper.GetDatabase().UserSendPasswordReminder(BoardID, EMail);
		}

		/// <summary>
		/// Login a client to the forum
		/// </summary>
		/// <param name="BoardID">BoardID</param>
		/// <param name="Username">Username</param>
		/// <param name="Password">Password</param>
		/// <param name="Days">Days to Keep Logged In For</param>
		/// <param name="UseInternalCache">Use the InternalCache Mechanism for Improved Performance within this Session</param>
		/// <param name="IPAddress">The IP Address</param>
		/// <returns>The new session</returns>
		public static UserSession Login(long BoardID, string Username, string Password, int Days, bool UseInternalCache, string IPAddress)
		{
            // if there is no username and password we need to
            // create a guest login
			if (Username == null || Username.Length == 0)
				return LoginGuestUser(BoardID, Days, UseInternalCache, IPAddress);
			else if (Password == null || Password.Length == 0)
                return LoginGuestUser(BoardID, Days, UseInternalCache, IPAddress);
			else
			{
				UserSession session = null;
				string newSessionID = "";
				// Days below 1 fall back to 30, e.g. Days = 0 gives a session ending 30 days from
				// now. The adjusted value is also used if the login falls back to a guest.
				int days = Days;
				// if no value has been set 
				// we set the value to one month
				if(days < 1)
					days = 30;
				// Makes sure the shared instance used by Logout exists even when no session has
				// been constructed yet.
				if(_database == null)
					_database = SyleLix.Library.DAL.DALHelper.GetDatabase();
				// login the user
				newSessionID = SyleLix.Library.DAL.DALHelper.GetDatabase().Login(BoardID, Username, Password, days, IPAddress);
				// create the UserSession object with the new sessionid we got from the database
				if(newSessionID != "")
					session = new UserSession(newSessionID, true, UseInternalCache);
				else
                    // user could not login to account, login as a guest user instead
					session = LoginGuestUser(BoardID, days, UseInternalCache, IPAddress);
				// May be null: a rejected login falls back to a guest login, which returns null
				// when the database gives no session ID.
				return session;
			}
		}
		
		/// <summary>
		/// Guest sessions are created with LoggedIn false. The result is null when the database
		/// returns a null or empty session ID, so callers must check it.
		/// </summary>
		public static UserSession LoginGuestUser(long BoardID, int Days, bool UseInternalCache, string IPAddress)
		{
			// set initial params
			int days = Days;
			// if no value has been set 
			// we set the value to one month
			if(days < 1)
				days = 30;
			// Same as in Login: Logout depends on this shared instance.
			if(_database == null)
				_database = SyleLix.Library.DAL.DALHelper.GetDatabase();
			
			// login the user as a guest user
			string newSessionID = SyleLix.Library.DAL.DALHelper.GetDatabase().LoginGuest(BoardID, days, IPAddress);

			// if there is no SessionID we didnt get a DB connection so return null
			if (newSessionID != null && newSessionID.Length > 0)
				return new UserSession(newSessionID, false, UseInternalCache);

			// we didnt manage to create a session
            return null;
		}

		/// <summary>
		/// LogOut
		/// </summary>
		/// <param name="Session">Session</param>
		public static void Logout(UserSession Session)
		{
		}

		/// <summary>
		/// Save the Object
		/// </summary>
		public override void Save()
		{
			throw new Exception("Not Implemented");
		}

		/// <summary>
		/// Refresh the Object from the Database
		/// </summary>
		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}
	}
}
