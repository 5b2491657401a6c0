using System;
using SyleLix.Library.Objects;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for UserGroups.
	/// </summary>
	public class UserGroups : BaseBOLCollection
	{
		/// <summary>
		/// Resolved by name on every check, so it must stay UserGroup's full name, or no item
		/// passes the checks below.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.UserGroup";
		private const string OBJECT_TYPE_ERROR = "Must be of type UserGroup";
		#region Constructor
		public UserGroups()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Return the item at this position in the collection
		/// </summary>
		public UserGroup this[int index] 
		{ 
			get { return (UserGroup) List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Add an object to this collection
		/// </summary>
		public int Add(UserGroup value)
		{ 
			return List.Add(value); 
		}

		/// <summary>
		/// Find the index of the specified object
		/// </summary>
		public int IndexOf(UserGroup value)
		{ 
			// Uses List's own equality and returns -1 when absent, unlike the ID overload, which
			// returns the item or null.
			return List.IndexOf(value); 
		}

		/// <summary>
		/// Find the specific object
		/// </summary>
		/// <param name="UserGroupID">ID of the group to find</param>
		public UserGroup IndexOf(long UserGroupID)
		{ 
			UserGroup item = null;

			// Linear scan that returns the first group with this ID, or null when none matches or
			// the collection is empty.
			for (int i = 0; i < Count; i++)
			{
				if(this[i].ID == UserGroupID)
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
		public void Insert(int index, UserGroup value) 
		{ 
			List.Insert(index, value); 
		}

		/// <summary>
		/// Remove a specified object from this collection
		/// </summary>
		public void Remove(UserGroup value) 
		{ 
			List.Remove(value);
		}

		/// <summary>
		/// Check to see if this object exists in this collection
		/// </summary>
		public bool Contains(UserGroup value) 
		{ 
			return List.Contains(value); 
		}
		#endregion

		#region Required Overridden Methods

		/// <summary>
		/// perform additonal processing when we insert a item into this collection
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// Requires an exact type match, so types derived from UserGroup are rejected, and a
			// null value throws on GetType.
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
