using System;
using System.ComponentModel;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;

namespace SyleLix.Library.Delegates
{

	#region Delegates
	/// <summary>
	/// Raised when a category has been created or is to be edited
	/// </summary>
	public delegate void EventCategory(object sender, CategoryEventArgs e);

	/// <summary>
	/// Raised when a forum has been created, updated, deleted or is to be edited
	/// </summary>
	public delegate void EventForum(object sender, ForumEventArgs e);

	/// <summary>
	/// Raised when a rank has been created, updated, deleted or is to be edited
	/// </summary>
	public delegate void EventRank(object sender, RanksEventArgs e);

	/// <summary>
	/// Raised when a user group has been created, updated, deleted or is to be edited
	/// </summary>
	public delegate void EventUserGroup(object sender, UserGroupEventArgs e);

	/// <summary>
	/// Raised when an operation of a control failed, with the exception as event args
	/// </summary>
	public delegate void EventError(object sender, ErrorEventArgs e);

	/// <summary>
	/// Raised when an update failed
	/// </summary>
	public delegate void EventFailed(Exception e);

	/// <summary>
	/// Raised when the user's password has been changed
	/// </summary>
	public delegate void EventPasswordChanged(object sender, EventArgs e);

	/// <summary>
	/// Raised when a reply is posted or previewed
	/// </summary>
	public delegate void EventPost(object sender, PostEventArgs e);

	/// <summary>
	/// Raised when a new topic is posted or previewed
	/// </summary>
	public delegate void EventTopic(object sender, TopicEventArgs e);

	/// <summary>
	/// Raised when a post search has returned its results
	/// </summary>
	public delegate void EventSearch(object sender, SearchEventArgs e);

	/// <summary>
	/// Raised when the details of a user have changed
	/// </summary>
	public delegate void EventUser(object sender, User user);

	/// <summary>
	/// Raised when a new user has signed up
	/// </summary>
	public delegate void EventUserCreated(object sender, EventArgs e);

	/// <summary>
	/// Raised when a user search is requested
	/// </summary>
	public delegate void EventUserSearch(object sender, UserSearchEventArgs e);

	/// <summary>
	/// Raised when a post has been deleted
	/// </summary>
	public delegate void EventDeletePost(object sender, DeletePostEventArgs e);

	/// <summary>
	/// Raised when the user's signature has changed
	/// </summary>
	public delegate void EventSignatureChanged(object sender, EventArgs e);
	#endregion

	#region Post and Topic field level event args
	/// <summary>
	/// Post Event Args which includes the additional fields for the post properties
	/// </summary>
	public class PostEventArgs : EventArgs
	{
		#region Private Variables
		private string _message;
		private bool _subscribe;
		private bool _validated;
		private bool _showsmilies;
		private bool _showimgtags;
		private bool _showbbcode;
		#endregion

		#region Constructor
		/// <summary>
		/// Initalize the eventargs
		/// </summary>
		/// <param name="Message">Message for the Post</param>
		/// <param name="Subscribe">Subscribe to the thread.</param>
		/// <param name="Validated">Validated for the membership case</param>
		/// <param name="ShowSmilies">Show Smilies?</param>
		/// <param name="ShowImgTags">Show images?</param>
		/// <param name="ShowBBCode">Show BB Code??</param>
		public PostEventArgs(string Message, bool Subscribe, bool Validated, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			// Every value is fixed here and only exposed through getters, so all handlers of one
			// event see the same settings. Message is stored without a null or empty check.
			this._message = Message;
			this._subscribe = Subscribe;
			this._validated = Validated;
			this._showsmilies = ShowSmilies;
			this._showimgtags = ShowImgTags;
			this._showbbcode = ShowBBCode;
		}
		#endregion

		#region Public Properties
        /// <summary>
        /// Gets the textual Message for the Post
        /// </summary>
		public string Message
		{
			get { return this._message; }
        }

        /// <summary>
        /// Denotes whether to subscribe to the thread of not
        /// </summary>
		public bool Subscribe
		{
			get { return this._subscribe; }
		}

        /// <summary>
        /// Denotes whether the topic is validated or not
        /// </summary>
		public bool Validated
		{
			get { return this._validated; }
		}

        /// <summary>
        /// Denotes whether to show Smlilies or not
        /// </summary>
		public bool ShowSmilies
		{
			get { return this._showsmilies; }
		}

        /// <summary>
        /// Denotes whether to show img tags or not
        /// </summary>
		public bool ShowImgTags
		{
			get { return this._showimgtags; }
		}

        /// <summary>
        /// Denotes whether to show BBCode or not
        /// </summary>
		public bool ShowBBCode
		{
			get { return this._showbbcode; }
        }
        #endregion
    }

	/// <summary>
	/// Topic Event Args which includes the additional fields for the Topic (and Post) properties
	/// </summary>
	public class TopicEventArgs : EventArgs
	{
		#region Private Variables
		/// <summary>
		/// Topic args carry the same fields as post args plus a subject, all set once in the
		/// constructor.
		/// </summary>
		private string _message;
		private string _subject;
		private bool _subscribe;
		private bool _validated;
		private bool _showsmilies;
		private bool _showimgtags;
		private bool _showbbcode;
		#endregion
        #region Constructor
        /// <summary>
        /// Initalize the eventargs
        /// </summary>
        /// <param name="Subject">Subject for the Topic creation</param>
        /// <param name="Message">Message for the Topic creation</param>
        /// <param name="Subscribe">Subscribe to the thread.</param>
        /// <param name="Validated">Validated for the membership case</param>
        /// <param name="ShowSmilies">Show Smilies?</param>
        /// <param name="ShowImgTags">Show images?</param>
        /// <param name="ShowBBCode">Show BB Code??</param>
        public TopicEventArgs(string Subject, string Message, bool Subscribe, bool Validated, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			// Subject comes before Message in the parameter list. Both are strings, so swapping
			// them at a call site still compiles and would only show up as a swapped title and
			// body.
			this._message = Message;
			this._subject = Subject;
			this._subscribe = Subscribe;
			this._validated = Validated;
			this._showsmilies = ShowSmilies;
			this._showimgtags = ShowImgTags;
			this._showbbcode = ShowBBCode;
		}
		#endregion
		#region Public Properties
        /// <summary>
        /// Gets the textual Subject (Title) for the Topic
        /// </summary>
		public string Subject
		{
			get { return this._subject; }
		}
        /// <summary>
        /// Gets the textual Message for the Topic
        /// </summary>
        public string Message
		{
			get { return this._message; }
        }

        /// <summary>
        /// Denotes whether to subscribe to the thread of not
        /// </summary>
		public bool Subscribe
		{
			get { return this._subscribe; }
		}

        /// <summary>
        /// Denotes whether the topic is validated or not
        /// </summary>
		public bool Validated
		{
			get { return this._validated; }
		}

        /// <summary>
        /// Denotes whether to show Smlilies or not
        /// </summary>
		public bool ShowSmilies
		{
			get { return this._showsmilies; }
		}

        /// <summary>
        /// Denotes whether to show img tags or not
        /// </summary>
		public bool ShowImgTags
		{
			get { return this._showimgtags; }
		}
        /// <summary>
        /// Denotes if BBCode must be shown
        /// </summary>
		public bool ShowBBCode
		{
			get { return this._showbbcode; }
        }
        #endregion
    }
    #endregion

    #region Forum based Eventargs
    /// <summary>
	/// Event argument class which contains the BOL.Forum object
	/// </summary>
	public class ForumEventArgs : EventArgs
	{
        #region Private Variables

        /// <summary>
        /// Assigned only in the constructor and never reassigned, so the forum reference stays the
        /// same for the life of these args.
        /// </summary>
        private Forum _forum;

        #endregion

        #region Constructor
        /// <summary>
        /// Initalize the forum properties
        /// </summary>
        /// <param name="forum">a Forum object</param>
        public ForumEventArgs(Forum forum)
        {
            // A null forum is rejected when the args are built, so the Forum property never
            // returns null to a handler.
            if (forum == null) throw new ArgumentNullException("forum");
            this._forum = forum;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Forum object
        /// </summary>
		public Forum Forum
		{
			get{return this._forum;}
		}
        #endregion
    }
    #endregion

    #region UserGroup based Eventargs
    /// <summary>
    /// Event argument class which contains the BOL.UserGroup object
    /// </summary>
	public class UserGroupEventArgs : EventArgs
	{
        #region Private Variables

        private UserGroup _usergroup;

        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the usergroup properties
        /// </summary>
        /// <param name="usergroup">a Usergroup object</param>
        public UserGroupEventArgs(UserGroup usergroup)
        {
            // A null user group is rejected when the args are built, so Usergroup never returns
            // null to a handler.
            if (usergroup == null) throw new ArgumentNullException("UserGroup");
            this._usergroup = usergroup;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the UserGroup object
        /// </summary>
		public UserGroup Usergroup
		{
			get { return this._usergroup; }
        }
        #endregion
    }
    #endregion

    #region Category based Eventargs
    /// <summary>
	/// Event argument class which contains the BOL.Category object
	/// </summary>
	public class CategoryEventArgs : EventArgs
	{
        #region Private Variables

        private Category _category;

        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the Category properties
        /// </summary>
        /// <param name="category">a Category object</param>
        public CategoryEventArgs(Category category)
        {
            // A null category is rejected when the args are built, so the Category property never
            // returns null.
            if (category == null) throw new ArgumentNullException("category");
            this._category = category;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Category object
        /// </summary>
		public Category Category
		{
			get { return this._category; }
        }
        #endregion
    }
    #endregion

    #region Rank based Eventargs
    /// <summary>
    /// Event argument class which contains the BOL.Ranks object
    /// </summary>
	public class RanksEventArgs : EventArgs
	{
        #region Private Variables

        private Rank _rank;

        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the Rank properties
        /// </summary>
        /// <param name="rank">a Rank object</param>
        public RanksEventArgs(Rank rank)
        {
            // A null rank is rejected when the args are built, so the Rank property never returns
            // null.
            if (rank == null) throw new ArgumentNullException("rank");
            this._rank = rank;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Rank object
        /// </summary>
		public Rank Rank
		{
			get { return this._rank; }
        }
        #endregion
    }
    #endregion

    #region Censor based Eventargs
    /// <summary>
    /// Event argument class which contains the BOL.Censors object
    /// </summary>
	public class CensorEventArgs : EventArgs
	{
        #region Private Variables

        private Censor _censor;

        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the Censor properties
        /// </summary>
        /// <param name="censor">a Censor object</param>
        public CensorEventArgs(Censor censor)
        {
            // A null censor is rejected when the args are built, so the Censor property never
            // returns null.
            if (censor == null) throw new ArgumentNullException("censor");
            this._censor = censor;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Censor object
        /// </summary>
		public Censor Censor
		{
			get { return this._censor; }
        }
        #endregion
    }
    #endregion

    #region User based Eventargs
    /// <summary>
    /// Event argument class which contains the BOL.User object
    /// </summary>
	public class UserEventArgs : EventArgs
	{
        #region Private Variables

        private User _user;

        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the User properties
        /// </summary>
        /// <param name="user">a User object</param>
        public UserEventArgs(User user)
        {
            // A null user is rejected when the args are built, so the User property never returns
            // null.
            if (user == null) throw new ArgumentNullException("user");
            this._user = user;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the User object
        /// </summary>
		public User User
		{
			get { return this._user; }
        }
        #endregion
    }
    #endregion

    #region Search based Eventargs
    /// <summary>
    /// Event argument class which contains the user search parameters
    /// </summary>
	public class UserSearchEventArgs: EventArgs
	{
        #region Private Variables

        /// <summary>
        /// All search fields are set once in the constructor; handlers can read the query but not
        /// change it.
        /// </summary>
        private string _searchtext;
        private bool _ascending;
        private UserSearchCriteria _sortby;
        private int _count;
        #endregion

        #region Constructor
        /// <summary>
        /// Initalize the user search properties
        /// </summary>
        /// <param name="SearchText">Text to search for</param>
		/// <param name="Ascending">Whether to ascend the readings or descend the readings?</param> 		
        /// <param name="SortBy">Criteria to sort the result by.</param>
        /// <param name="Count">No of records to return</param>
        public UserSearchEventArgs(string SearchText, bool Ascending, UserSearchCriteria SortBy, int Count)
        {
			// An empty SearchText is rejected here. Length is read before anything else, so a null
			// SearchText must not be passed either.
			if(SearchText.Length == 0) throw new ArgumentNullException("SearchText");
            // The raw Count is stored first and only then range-checked, so the field holds a
            // value in range by the end of the constructor.
            this._count = Count;
            // Out-of-range counts are replaced by 10 rather than clamped to the nearest bound. So
            // 3 and 1000 both become 10, while 5 and 500 are kept as given.
            if (this._count < 5 || this._count > 500)
                this._count = 10;
            this._searchtext = SearchText;
            this._ascending = Ascending;
            this._sortby = SortBy;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the text to search for
        /// </summary>
		public string SearchText
		{
			get { return this._searchtext; }
		}

        /// <summary>
        /// Gets the SortCriteria (Search critenria)
        /// </summary>
		public UserSearchCriteria SortBy
		{
			get { return this._sortby; }
		}

        /// <summary>
        /// Denotes whether the result is sorted ascending
        /// </summary>
		public bool Ascending
		{
			get { return this._ascending; }
		}

        /// <summary>
        /// Always between 5 and 500 inclusive, because the constructor replaces any other value
        /// with 10.
        /// </summary>
        public int Count
        {
            get { return this._count; }
        }
        #endregion
    }
	/// <summary>
    /// Event argument class which contains the BOL.Posts (search results) object
	/// </summary>
	public class SearchEventArgs: EventArgs
	{
		#region Private Variables

		private Posts _posts;
        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the search result properties
        /// </summary>
        /// <param name="Results">Posts found by the search</param>
        public SearchEventArgs(Posts Results)
        {
            // Results is stored without a null check, so handlers must allow SearchResults to be
            // null.
            this._posts = Results;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Posts object (search result)
        /// </summary>
		public Posts SearchResults
		{
			get{return this._posts;}
		} 	
        #endregion
    }
    #endregion

    #region Error based Eventargs
    /// <summary>
    /// Event argument class which contains the standard Exception class type
    /// </summary>
	public class ErrorEventArgs: EventArgs
	{
		#region Private Variables

		private Exception _exception;
        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the Error Handling properties
        /// </summary>
        /// <param name="exception">Execption object</param>
        public ErrorEventArgs(Exception exception)
        {

            // The exception is stored as given with no null check, so handlers reading it must
            // allow for null.
            this._exception = exception;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the exception object
        /// </summary>
		public Exception exception
		{
			get{return this._exception;}
		}
        #endregion
    }
    #endregion

    #region Post based Eventargs
    /// <summary>
    /// Event argument class which contains the BOL.Post object
    /// </summary>
	public class DeletePostEventArgs : EventArgs
	{
		#region Private Variables

		private Post _post;
        #endregion
        #region Constructor
        /// <summary>
        /// Initalize the Deletion routine.
        /// </summary>
        /// <param name="post">Post object</param>
        public DeletePostEventArgs(Post post)
        {
            // The post is stored as given with no null check, so handlers must allow the post
            // property to be null.
            this._post = post;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the post object
        /// </summary>
		public Post post
		{
			get{return this._post;}
        }
        #endregion
    }
    #endregion
}
