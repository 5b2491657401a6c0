/*
 * Represents one forum topic as a snapshot of the values given to its constructor, plus operations
 * that each call the database layer with the stored session. The Subject, Closed and Sticky
 * setters change the local field and then write it, while the Forum setter goes through MoveForum.
 * Posts, subscription checks and Find read from the database on every call. View increments and
 * replies are written without changing the cached ViewCount, PostCount or LastPost values.
 */
using System;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.Library.BOL;
using SyleLix.Library.Objects;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Topic.
	/// </summary>
	public class Topic : BaseBOLObject
	{
		private UserSession _session;

		private long _topicid;
		private Forum _forum;
		private string _creator;
		private DateTime _created;
		private string _subject;
		private int _views;
		private int _posts;
		private bool _closed;
		private bool _sticky;
		private string _lastposter;
		private long _lastpostid;
		private DateTime _lastpost;

		public Topic(UserSession Session, Forum forum, long TopicID, string Creator, DateTime Created, string Subject, int Views, int Posts, bool Closed, bool Sticky, long LastPostID, string LastPoster, DateTime LastPost)
		{
			_session = Session;
			_topicid = TopicID;
			_forum = forum;
			_creator = Creator;
			_created = Created;
			_subject = Subject;
			_views = Views;
			_posts = Posts;
			_closed = Closed;
			_sticky = Sticky;
			_lastpostid = LastPostID;
			_lastposter = LastPoster;
			_lastpost = LastPost;
		}

		/// <summary>
		/// Queries the database on every read; no post list is kept on the topic.
		/// </summary>
		public Posts Posts
		{
			get
			{
				return DAL.DALHelper.GetDatabase().PostsGet(_session, this);
			}
		}

		public long LastPostID
		{
			get
			{
				return _lastpostid;
			}
		}

		public SyleLix.Library.BOL.Forum Forum
		{
			get
			{
				return _forum;
			}
			set
			{
				// Only null is stopped here; any other value, including the current forum, is
				// handed to MoveForum and its checks.
				if(value==null)
					throw new TopicException("Forum can not be null");

				MoveForum(value);
			}
		}

		public long ID
		{
			get
			{
				return _topicid;
			}
		}

		public string Creator
		{
			get
			{
				return _creator;
			}
		}

		public DateTime Created
		{
			get
			{
				return _created;
			}
		}

		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				// The field is assigned before the write, so if TopicSubject throws, this object
				// still reports the new subject.
				_subject = value;
				DAL.DALHelper.GetDatabase().TopicSubject(_session, this, _subject);
			}
		}
	
		public int ViewCount
		{
			get
			{
				return _views;
			}
		}

		public int PostCount
		{
			get
			{
				return _posts;
			}
		}

		public bool Closed
		{
			get
			{
				return _closed;
			}
			set
			{
				_closed = value;
				DAL.DALHelper.GetDatabase().TopicClosed(_session, this, _closed);
			}
		}

		public bool Sticky
		{
			get
			{
				return _sticky;
			}
			set
			{
				_sticky = value;
				DAL.DALHelper.GetDatabase().TopicSticky(_session, this, _sticky);
			}
		}

		public string LastPoster
		{
			get
			{
				return _lastposter;
			}
		}

		public DateTime LastPost
		{
			get
			{
				return _lastpost;
			}
		}


		public static Topic Find(UserSession Session, long TopicID)
		{
			return DAL.DALHelper.GetDatabase().TopicGet(Session, TopicID);
		}


		/// <summary>
		/// Only the stored count changes; ViewCount keeps the value given at construction.
		/// </summary>
		public void IncrementViewCount()
		{
			DAL.DALHelper.GetDatabase().TopicIncrementCount(_session, this);
		}

		public bool Subscribed(User user)
		{
			return DAL.DALHelper.GetDatabase().TopicSubscribed(_session, user, this);
		}

		public void SubscribeUser(User user)
		{
			DAL.DALHelper.GetDatabase().TopicSubscribe(_session, user, this);
		}

		public void UnsubscribeUser(User user)
		{
			DAL.DALHelper.GetDatabase().TopicUnsubscribe(_session, user, this);
		}

		/// <summary>
		/// Both Validation.Check calls run before PostAdd, taking 7 for the address and 1 for the
		/// message as their numeric arguments.
		/// </summary>
		public void PostReply(string IPAddress, string message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			Validation.Check(IPAddress, 7, "Invalid IP Address");
			Validation.Check(message, 1, "Message");
			DAL.DALHelper.GetDatabase().PostAdd(_session, this, IPAddress, message, Subscribe, ShowSmilies, ShowImgTags, ShowBBCode);
		}

		public void Delete()
		{
			DAL.DALHelper.GetDatabase().TopicDelete(_session, this);
		}


		/// <summary>
		/// Rejects null and any forum with the same ID as the current one. It sets _forum only
		/// after TopicMoveForum returns, so a move that throws leaves the topic on its old forum.
		/// </summary>
		public void MoveForum(Forum forum)
		{
			if(forum==null)
				throw new TopicException("forum can not be null");
			
			if(forum.ID==this._forum.ID)
				throw new TopicException("New Forum can not be the same as the existing forum");

			DAL.DALHelper.GetDatabase().TopicMoveForum(_session, this, forum);
			this._forum = forum;

		}

		public override void Save()
		{
		}

		public override void Refresh()
		{
		}

	}
}
