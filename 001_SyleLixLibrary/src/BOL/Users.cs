using System;
using SyleLix.Library.Objects;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Users.
	/// </summary>
	public class Users : BaseBOLCollection
	{
		/// <summary>
		/// Must stay User's full name, and the match is exact, so derived types fail every check
		/// below.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.User";
		private const string OBJECT_TYPE_ERROR = "Must be of type User";
		private UserSession _session;

		/// <summary>
		/// The session is kept with the collection, while Search and Find take their own session
		/// argument.
		/// </summary>
		public Users(UserSession Session)
		{
			_session = Session;
		}

		/// <summary>
		/// Return the item at this position in the collection
		/// </summary>
		public User this[int index] 
		{ 
			get { return (User) List[index]; }
			set { List[index] = value; }
		}

		public User IndexOf(long userid)
		{
			User item = null;

			// Returns the first user with this ID, or null, including when the collection is
			// empty.
			for (int i = 0; i < Count; i++)
			{
				if(this[i].ID == userid)
				{
					item = this[i];
					break;
				}
			}
			return item;
		}


		/// <summary>
		/// Add an object to this collection
		/// </summary>
		public int Add(User value)
		{ 
			return List.Add(value); 
		}

		/// <summary>
		/// Find the object with the same ID as the specified object
		/// </summary>
		public User IndexOf(User value)
		{ 
			// Matches by ID rather than by reference, so another instance with the same ID is
			// found, while Contains and Remove compare through List.
			User item = null;

			for (int i = 0; i < Count; i++)
			{
				if(this[i].ID == value.ID)
				{
					item = this[i];
					break;
				}
			}
			return item; 
		}

		/// <summary>
		/// Insert an object to a specific index in the collection
		/// </summary>
		public void Insert(int index, User value) 
		{ 
			List.Insert(index, value); 
		}

		/// <summary>
		/// Remove a specified object from this collection
		/// </summary>
		public void Remove(User value) 
		{ 
			List.Remove(value);
		}

		/// <summary>
		/// Check to see if this object exists in this collection
		/// </summary>
		public bool Contains(User value) 
		{ 
			return List.Contains(value); 
		}
		
		#region Static Methods

		/// <summary>
		/// SearchText must not be null, since Replace is called on it first.
		/// </summary>
		public static Users Search(UserSession Session, string SearchText, bool Ascending, SyleLix.Library.Enums.UserSearchCriteria SortBy, int Count)
		{
			// replace single quotes with two
			// so it doesnt screw up the dataprovider
			SearchText = SearchText.Replace("'","''");

			return DAL.DALHelper.GetDatabase().UserSearch(Session, SearchText, Ascending, SortBy, Count);
		}

		/// <summary>
		/// Get the user with the given UserID
		/// </summary>
		public static User Find(UserSession Session, long UserID)
		{
			try
			{
				return DAL.DALHelper.GetDatabase().UserGet(Session, UserID);
			}
			catch(Exception ex)
			{
				// Only this exact message is treated as a denied lookup and mapped to null, and
				// any other error is rethrown with its stack intact.
				if(ex.Message == "User does not have rights for task")
				{
					return null;
				}
				else
				{
					throw;
				}
			}
		}
		#endregion

		#region Required Overridden Methods

		/// <summary>
		/// perform additonal processing when we insert a item into this collection
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (value.GetType() != System.Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}

		/// <summary>
		/// perform additonal processing when we remove a item from this collection
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			if (value.GetType() != System.Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}

		/// <summary>
		/// perform additonal processing when we set a item in this collection
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue.GetType() != System.Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "newValue");
		}

		/// <summary>
		/// perform additonal processing when we validate a item in this collection
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (value.GetType() != System.Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR);
		}
		#endregion
	}
}
