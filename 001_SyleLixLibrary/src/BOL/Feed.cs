using System;
using SyleLix.Library.Objects;
using SyleLix.Library.DAL;
using SyleLix.Library.Utilities;

namespace SyleLix.Library.BOL
{
    /// <summary>
    /// A Feed holds either a post entry (topic, post, subject, message, date) or a user entry (user
    /// id, name). Fields the chosen constructor does not set keep defaults: 0, null and
    /// DateTime.MinValue.
    /// </summary>
    public class Feed : BaseBOLObject
    {
        #region Private Data Members

        private UserSession _session;
        private long _topicid;
        private string _subject;
        private long _postid;
        private string _message;
        private string _username;
        private DateTime _posted;
        private long _userid;

        #endregion

        #region Constructors
		/// <summary>
		/// In this form UserID stays 0.
		/// </summary>
		public Feed(UserSession Session, long TopicID, string Subject, long PostID, string Message, DateTime Posted, string UserName)
		{					
			_session = Session;
            _topicid = TopicID;
            _subject = Subject;
            _postid = PostID;
            _message = Message;
            _username = UserName;
            _posted = Posted;			
		}

        /// <summary>
        /// In this form TopicID and PostID stay 0, so Topic and Post look up ID 0.
        /// </summary>
        public Feed(UserSession Session, long UserID, string UserName)
		{					
			_session = Session;
            _username = UserName;
            _userid = UserID;		
		}

		#endregion

		#region Methods (Must overrides)

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Save()
		{
			throw new Exception("Not Implemented");
		}

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}

        #endregion

		#region Properties
		public Topic Topic
		{
			// Not cached: each read of Topic or Post is a fresh database call.
			get { return DALHelper.GetDatabase().TopicGet(_session, _topicid); }
		}

        public Post Post
        {
            get { return DALHelper.GetDatabase().PostGet(_session, _postid); }
        }

        public string Subject
        {
            get { return _subject; }
        }

        public string UserName
		{
			get { return _username; }
		}

		public long UserID
		{
            get { return _userid; }
		}

		public DateTime Posted
		{
            get { return _posted; }
		}

		public string Message
		{
			get { return _message; }
		}

		#endregion

    }
}
