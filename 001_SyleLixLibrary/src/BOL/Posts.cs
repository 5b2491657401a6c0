using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
	/// Typed collection for the SyleLix.Library.BOL.Post BOL objects
	/// </summary>
	public class Posts: BaseBOLCollection
	{
		#region Constances
		/// <summary>
		/// Resolved with Type.GetType, so Post must stay in this assembly.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.Post";
		private const string OBJECT_TYPE_ERROR = "Must be of type Post";
		#endregion
		
		#region Constructors
		public Posts()
		{
		}
		#endregion
		#region Type Specific Methods
		public Post this[int index] 
		{
			get	{return (Post)List[index];}
			set	{List[index] = value;}
		}
		
		#region Methods
		/// <summary>
		/// Adds a <see cref="SyleLix.Library.BOL.Post"/> object
		/// </summary>
		/// <param name="value"><see cref="SyleLix.Library.BOL.Post"/> object</param>
		/// <returns>Index of the added object</returns>
		public int Add(Post value)
		{
			return List.Add(value);
		}

		public int IndexOf(Post value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Returns the first Post with this ID, or null; it does not return an index. It is a
		/// linear scan.
		/// </summary>
		public Post IndexOf(long PostID)
		{
			Post ret = null;
			for(int i = 0;i < this.Count; i++)
			{
				if(this[i].ID == PostID)
				{
					ret = this[i];
					break;
				}
			}
			return ret;
		}

		public void Insert(int index, Post value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Post value)
		{
			List.Remove(value);
		}

        public void Delete(Post value)
        {
			// CollectionBase.Remove throws for a post not in this list, so the database delete
			// runs only for members. If the database delete throws, the post is already gone from
			// the list.
			List.Remove(value);
			value.Delete();
        }

        public bool Contains(Post value) 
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
		/// Runs before every insert, remove and set.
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
