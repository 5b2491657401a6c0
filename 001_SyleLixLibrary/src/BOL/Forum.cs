using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using SyleLix.Library.Utilities;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
	/// SyleLix Forum BOL, all external code should only use this object and 
	/// the public methods within. <see cref="SyleLix.Library.BOL.Forums"/> 
	/// </summary>
	public class Forum: BaseBOLObject
	{
		#region Private Data Members

		private UserSession _session;

		private long _forumid;
		private string _forumname;
		private string _forumdesc;		
		private string _url;
		private int _topiccount;
		private int _postcount;
		private long _lastposterid;
		private string _lastpostername;
		private DateTime _lastpost;
		private int _position;

		private Category _category;
		private long _categoryid;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Category may be null. In that case the stored category id stays 0, and the Category
		/// getter later queries CategoryGet with 0.
		/// </summary>
		public Forum(UserSession Session, 
			long ForumID, string ForumName, string ForumDesc, string URL, 
			int TopicCount, int PostCount, long LastPosterID, 
			string LastPosterName, DateTime LastPost, int Position, Category Category)
		{					

			_session = Session;

			_forumid = ForumID;
			_forumname = ForumName;
			_forumdesc = ForumDesc;
			_url = URL;

			_topiccount = TopicCount;
			_postcount = PostCount;
			_lastposterid = LastPosterID;
			_lastpostername = LastPosterName;
			_lastpost = LastPost;
			_position = Position;

			_category = Category;

			// The id is captured here so the Category getter can reload the category if the object
			// reference is cleared.
			if(_category != null)
				_categoryid = _category.ID;
		}

		#endregion
		
		#region Methods

		#region MustOverride Implementation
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

		public static Forum Find(UserSession Session, long ForumID)
		{
			return DALHelper.GetDatabase().ForumGet(Session, ForumID);
		}  
			
		/// <summary>
		/// Persists a <see cref="SyleLix.Library.BOL.Topic"/> to backend data store
		/// </summary>
		/// <param name="IPAddress">IP address in a sting</param>
		/// <param name="Subject">The topic subject</param>
		/// <param name="Message">The topic message</param>
		/// <param name="Subscribe">Subscribe the post creator to the new topic</param>
		/// <param name="ShowSmilies">Show Smilies in the message or not</param>
		/// <param name="ShowImgTags">Show Image Tags in the message or not</param>
		/// <param name="ShowBBCode">Show BBCode in the message or not</param>
		/// <returns>The created topic</returns>
		public Topic CreateTopic(string IPAddress, string Subject, string Message, bool Subscribe, bool ShowSmilies, 
            bool ShowImgTags, bool ShowBBCode)
		{
			
			// All three checks run before TopicCreate, so the database call is only reached once
			// they pass.
			Validation.Check(IPAddress, 7, "Invalid IP Address");
			Validation.Check(Message, 1, "Message");
			Validation.Check(Subject, 1, "Subject");

            return DALHelper.GetDatabase().TopicCreate(_session, this, IPAddress, Subject, Message, Subscribe, 
                ShowSmilies, ShowImgTags, ShowBBCode);
		}

		/// <summary>
		/// Returns a collection of topics 
		/// <see cref="SyleLix.Library.BOL.Topic"/> 
		/// </summary>
		public Topics Topics
		{
			// Not cached: every read queries the database for the current topics.
			get
			{
				return DALHelper.GetDatabase().TopicsGet(_session, this);
			}
		}

		#endregion

		#region Properties
		public Category Category
		{
			get 
			{
				// The reload uses the id captured at construction. Setting Category to null
				// therefore reloads the original category, not one assigned later.
				if (this._category == null)
				{
					_category = DALHelper.GetDatabase().CategoryGet(_session, _categoryid);
				}
				return _category;
			}
			set 
			{
				_category = value;
			}
		}
		public long ID
		{
			get	{return _forumid;}
		}

		public int Position
		{
			get	{return _position;}
			// The setters change memory only; Admin.ForumUpdate is what sends them to the
			// database.
			set
			{
				_position = value;
			}
		}

		public string Name
		{
			get	{return _forumname;}
			set	
			{
				_forumname = value;
			}
		}

		public string Description
		{
			get	{return _forumdesc;}
			set	
			{
				_forumdesc = value;
			}

		}	
		public string URL
		{
			get	{return _url;}
			set	
			{
				_url = value;
			}

		}

		/// <summary>
		/// The counts and last-post values are a snapshot from construction and never refresh.
		/// </summary>
		public int TopicCount
		{
			get	{return _topiccount;}
		}
		public int PostCount
		{
			get	{return _postcount;}
		}
		public long LastPoster
		{
			get	{return _lastposterid;}
		}
		public string LastPosterName
		{
			get	{return _lastpostername;}
		}
		public DateTime LastPost
		{
			get	{return _lastpost;}
		}
		#endregion
	}
}
