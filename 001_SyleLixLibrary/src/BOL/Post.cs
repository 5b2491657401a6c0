using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{
	/// <summary>
    /// Post BOL, all external code should only use this object and 
	/// the public methods within. 
	/// </summary>
	public class Post: BaseBOLObject
	{
		#region Constructors
		
		/// <summary>
		/// Only stores values; nothing is validated and the User object is not loaded here.
		/// </summary>
		public Post(UserSession Session, long ID, long UserID, string UserName, string Message, 
            DateTime Posted, DateTime LastEdit, long LastEditUserID, string LastEditUserName, 
            string IPAddress, long TopicID, bool ShowSignature, string Signature, bool ShowSmilies, 
            bool ShowImgTags, bool ShowBBCode)
		{
            _session = Session;
            
            _showusersignature = ShowSignature;
            _usersignature = Signature;
            
            _id = ID;
			_userid = UserID;
			_username = UserName;
			_message = Message;
			_posted = Posted;
			_lastedit = LastEdit;
			_lastedituserid = LastEditUserID;
			_lasteditusername = LastEditUserName;
			_ipaddress = IPAddress;
			_topicid = TopicID;
			_showsmilies = ShowSmilies;
            _showbbcode = ShowBBCode;
            _showimgtags = ShowImgTags;
		}
		
		#endregion

		#region Private variables
        private long _id;
		private long _userid;
		private string _username;
		private string _message;
		private DateTime _posted;
		private DateTime _lastedit;
		private long _lastedituserid;
		private string _lasteditusername;
		private string _ipaddress;
		private long _topicid;
        private UserSession _session;
        private bool _showusersignature;
        private string _usersignature;
        private bool _showsmilies;
        private bool _showbbcode;
        private bool _showimgtags;
		#endregion
		
		#region Properties

        #region Show Signature Property
        /// <summary>
        /// Is the signature visible on this post
        /// </summary>
        public bool ShowSignature
        {
            get { return this._showusersignature; }
        }
        #endregion

        #region Signature Property
        /// <summary>
        /// The signature for the user that posted this post
        /// </summary>
        public string Signature
        {
            get { return this._usersignature; }
        }
        #endregion
		
		#region Post ID Property
		/// <summary>
		/// Post id
		/// </summary>
		public long ID
		{
			get	{ return _id; }
		}
		#endregion
		#region User Property
		/// <summary>
		/// Returns a <see cref="SyleLix.Library.BOL.User"/> that is the owner of this post
		/// </summary>
		public User User
		{
			get
			{
				try
				{
					// User is fetched from the database on every read and is not cached.
					return DALHelper.GetDatabase().UserGet(_session, _userid);
				}					
				catch(Exception ex)
				{
					// A missing permission is detected by exact message text and returns null. Any
					// other message, including reworded text, is rethrown.
					if(ex.Message == "User does not have rights for task")
						return null;
					else
						throw;
				}
			}
		}
		#endregion
		
		#region UserID Property
		/// <summary>
		/// UserID of the owner of this post
		/// </summary>
		public long UserID
		{
			get	{ return _userid; }
		}
		#endregion

		#region UserName property
		/// <summary>
		/// UserName of the owner of this post
		/// </summary>
		/// <remarks>This is just the username and not the <see cref="SyleLix.Library.BOL.User"/> object</remarks>
		public string UserName
		{
			get	{ return _username; }
		}
		#endregion
		
		#region Message property
		/// <summary>
		/// Main text of the Post
		/// </summary>
		public string Message
		{
			get	{ return _message; }
			// Each set writes the whole post straight away. The field is assigned first so
			// PostUpdate sees the new value. If the update throws, the field still holds the new
			// value.
			set {	
						_message = value;
						UpdatePost();
					}
			}
		#endregion
		
        #region Posted property
        /// <summary>
        /// Date the post was created
        /// </summary>
        public DateTime Posted
		{
			get	{ return _posted; }
		}
		#endregion

		#region LastEdit property
		/// <summary>
		/// Last Date the post was modified
		/// </summary>
		public DateTime LastEdit
		{
			get	{ return _lastedit;}
		}
		#endregion
		
		#region LastEditUserID property
		/// <summary>
		/// UserID that last edited this post
		/// </summary>
		public long LastEditUserID
		{
			get	{ return _lastedituserid; }
		}
		#endregion

		#region LastEditUserName property
		/// <summary>
		/// UserName that last edited this post
		/// </summary>
		public string LastEditUserName
		{
			get	{ return _lasteditusername; }
		}
		#endregion
		

		#region IPAddress Property
		/// <summary>
		/// Post is posted from this IP address in string format
		/// </summary>
		public string IPAddress
		{
			get	{ return _ipaddress; }
		}
		#endregion

		#region TopicID Property
		/// <summary>
		/// The post belongs to this topic id 
		/// </summary>
		public long TopicID
		{
			get	{ return _topicid; }
		}
		#endregion
		
		#region Show Smilies Property
		/// <summary>
		/// Show Smilies in this post or not
		/// </summary>
		public bool ShowSmilies
		{
			get { return _showsmilies;}
			// Every flag change is its own database write, so changing all three flags means three
			// PostUpdate calls.
			set { 
                _showsmilies = value;
                UpdatePost();
            }
		}
		#endregion

        #region ShowBBCode Property
        /// <summary>
        /// Show BBCode in this post or not
        /// </summary>
        public bool ShowBBCode
        {
            get { return _showbbcode;}
			set { 
                _showbbcode = value;
                UpdatePost();
            }
        }
		#endregion

		#region ShowImgTags Property
		/// <summary>
		/// Show img tags for attachments in this post or not
		/// </summary>
		public bool ShowImgTags
		{
			get { return _showimgtags;}
			set { 
                _showimgtags = value;
                UpdatePost();
            }
		}
		#endregion

		#endregion
		
		#region Methods
        /// <summary>
        /// Deletes this post
        /// </summary>
        public void Delete()
        {
            // Deletes in the database only; any Posts collection holding this post is left as is.
            DALHelper.GetDatabase().PostDelete(_session, this);
        }

        private void UpdatePost()
        {
            // Sends the whole object, so every in-memory field goes with each single-property
            // change.
            DALHelper.GetDatabase().PostUpdate(_session, this);
        }

		#region MustOverride Implementation
		/// <summary>
		/// Not Implemented	
		/// </summary>
		public override void Save()
		{
		}

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Refresh()
		{
		}
		#endregion

		/// <summary>
		/// Returns whatever PostGet returns for this id under the session's rights.
		/// </summary>
		public static Post Find(UserSession Session, long PostID)
		{
			return DALHelper.GetDatabase().PostGet(Session, PostID);
		}

		#endregion
	}
}
