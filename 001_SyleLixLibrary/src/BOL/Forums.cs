using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Typed collection for the SyleLix.Library.BOL.Forum BOL objects
	/// </summary>
	public class Forums: BaseBOLCollection
	{
		#region Constances
		/// <summary>
		/// Resolved with Type.GetType, so Forum must stay in this assembly.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.Forum";
		private const string OBJECT_TYPE_ERROR = "Must be of type Forum";
		#endregion
		
		#region Constructors
		public Forums()
		{
		}
		#endregion
		#region Type Specific Methods
		public Forum this[int index] 
		{
			get	{return (Forum)List[index];}
			set	{List[index] = value;}
		}
		
		#region Methods

		/// <summary>
		/// Adds a <see cref="SyleLix.Library.BOL.Forum"/> object
		/// </summary>
		/// <param name="value"><see cref="SyleLix.Library.BOL.Forum"/> object
		/// </param>
		/// <returns>Index of the added object</returns>
		public int Add(Forum value)
		{
			return List.Add(value);
		}

		public int IndexOf(Forum value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Returns the first Forum with this ID, or null; it does not return an index. It is a
		/// linear scan.
		/// </summary>
		public Forum IndexOf(long ForumID)
		{
			Forum ret = null;
			for(int i = 0;i < this.Count; i++)
			{
				if(this[i].ID == ForumID)
				{
					ret = this[i];
					break;
				}
			}
			return ret;
		}

		public void Insert(int index, Forum value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Forum value)
		{
			List.Remove(value);
		}

		public bool Contains(Forum value) 
		{
			return List.Contains(value);
		}

		#region CollectionBase overrides
		/// <summary>
		/// Exact type match; a null value throws NullReferenceException rather than
		/// ArgumentException.
		/// </summary>
		protected override void OnInsert(int index, Object value) 
		{
			if (value.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}

		protected override void OnRemove(int index, Object value) 
		{
			if (value.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}

		protected override void OnSet(int index, Object oldValue, Object newValue) 
		{
			if (newValue.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR, "newValue");
		}

		/// <summary>
		/// Runs before every insert, remove and set, so the hooks above repeat this check.
		/// </summary>
		protected override void OnValidate(Object value) 
		{
			if (value.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR);
		}
		#endregion

		#endregion
		#endregion
	}
}
