using System;
namespace SyleLix.Library.Exceptions
{
    #region BaseException
    /// <summary>
    /// Base class for all exception which adds a new parameter - Error codes.
    /// </summary>
    /// <remarks>
    /// Error codes are usually associated with numeric errors in the database layer.
    /// </remarks>
    public class BaseException : Exception
	{
		/// <summary>
		/// Only the message-and-code constructor assigns this field. The message-only constructor
		/// chains in 0, and the inner-exception constructor leaves it at the int default of 0. So 0
		/// means either an explicit code of 0 or no code supplied, and callers cannot tell these
		/// apart. No constructor takes both a code and an inner exception, so a wrapped exception
		/// always reports 0. Every derived exception below forwards the same three constructor
		/// shapes, so this holds for all of them.
		/// </summary>
		private int _code;
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
		public BaseException(string message,int errorcode):base(message)
		{
			// The code is stored as given, with no range check; negative values and zero are kept
			// unchanged.
			_code = errorcode;
		}
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public BaseException(string message):this(message,0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public BaseException(string message,Exception inner) : base(message,inner)
		{

		}
        /// <summary>
        /// Gets the error code of the raised exception.
        /// </summary>
		public int ErrorCode
		{
			// There is no setter and the field is assigned only during construction, so the code
			// stays fixed for the exception's lifetime. Catching BaseException gives access to
			// this code from any derived type, such as AdminException or FeedException.
			get{return this._code;}
        }
    }
    #endregion

    #region Admin Exception
    /// <summary>
    /// Base class for Admin Exception Operations
    /// </summary>
	public class AdminException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public AdminException(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the Admin exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public AdminException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the Admin exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public AdminException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region User Exception
    /// <summary>
    /// Base class for the User Exception operations
    /// </summary>
	public class UserException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public UserException(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the User exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public UserException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the User exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public UserException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region Forum Exception
    /// <summary>
    /// Base exception class for all Forum based Exception operations.
    /// </summary>
	public class ForumException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public ForumException(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public ForumException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public ForumException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region Topic Exception
    /// <summary>
    /// Base class for all Topic based Exception operations.
    /// </summary>
	public class TopicException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public TopicException(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public TopicException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public TopicException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region Posts Exception
    /// <summary>
    /// Base class for all Post based Exception operations.
    /// </summary>
	public class PostException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public PostException(string message, int errorcode)
            : base(message, errorcode)
        {
        }
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public PostException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public PostException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region Security Exception
    /// <summary>
    /// Base class for no permission to perform an operation on the forum.
    /// </summary>
	public class ForumNoPermission : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public ForumNoPermission(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public ForumNoPermission(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public ForumNoPermission(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region MySql DB Exception
    /// <summary>
    /// Base class for MySqlDBException operations.
    /// </summary>
    public class MySqlDBException : BaseException
    {
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public MySqlDBException(string message, int errorcode)
            : base(message, errorcode)
        {
        }
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        public MySqlDBException(string message)
            : this(message, 0)
        {
        }
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
        public MySqlDBException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }
    #endregion

    #region Validation Exception
    /// <summary>
    /// Base class for all validation related operations.
    /// </summary>
	public class ValidationException : BaseException
	{
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public ValidationException(string message, int errorcode) : base(message, errorcode)
		{
		}
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
		public ValidationException(string message) : this(message, 0)
		{
		}
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
		public ValidationException(string message, Exception inner) : base(message, inner)
		{
		}
	}
    #endregion

    #region Feed Exception
    /// <summary>
    /// Base class for all Feed based Exception operations.
    /// </summary>
    public class FeedException : BaseException
    {
        /// <summary>
        /// Initalize the default base exception with message and error codes
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="errorcode">Error code associated with the exception</param>
        public FeedException(string message, int errorcode)
            : base(message, errorcode)
        {
        }
        /// <summary>
        /// Initalize the default base exception with message.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        public FeedException(string message)
            : this(message, 0)
        {
        }
        /// <summary>
        /// Initalize the base exception with the message and inner exceptions.
        /// </summary>
        /// <param name="message">Textual message for the exception</param>
        /// <param name="inner">Inner exception occured</param>
        public FeedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    #endregion
}
