using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{
	public class Feeds : BaseBOLCollection
	{
		#region Constances
		/// <summary>
		/// Resolved with Type.GetType, so Feed must stay in this assembly.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.Feed";
		private const string OBJECT_TYPE_ERROR = "Must be of type Feed";
		#endregion

		#region Constructors
		public Feeds()
		{
		}

		#endregion
		#region Type Specific Methods
		public Feed this[int index] 
		{
			get {return (Feed)List[index];}
			set	{List[index] = value;}
		}

		#region Methods
		public int Add(Feed value)
		{
			return List.Add(value);
		}

		public int IndexOf(Feed value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Reads Post for every entry until a match is found, so each step is a database query.
		/// Returns the first match or null; it does not return an index.
		/// </summary>
		public Feed IndexOf(long PostID)
		{
			Feed ret = null;
			for(int i = 0;i < this.Count; i++)
			{
				if(this[i].Post.ID == PostID)
				{
					ret = this[i];
					break;
				}
			}
			return ret;

		}

		public void Insert(int index, Feed value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Feed value)
		{
			List.Remove(value);
		}

		public bool Contains(Feed value) 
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
