using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
	/// Typed collection for the SyleLix.Library.BOL.Category BOL objects
	/// </summary>
	public sealed class Categories: BaseBOLCollection
	{
		#region Constances
		/// <summary>
		/// Type.GetType with no assembly name searches only the calling assembly and mscorlib. If
		/// Category leaves this assembly, the name resolves to null and every insert fails.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.Category";
		private const string OBJECT_TYPE_ERROR = "Must be of type Category";
		#endregion

		#region Private Data Members

		private UserSession _session;
		
		#endregion
		
		#region Constructors
		/// <summary>
		/// The session is used only by Add(BoardID, Name, Position) to create the row in the
		/// database.
		/// </summary>
		public Categories(UserSession Session)
		{
			_session = Session;
		}
		#endregion
		#region Type Specific Methods
		public Category this[int index] 
		{
			get	{return (Category)List[index];}
			set	{List[index] = value;}
		}
		
		#region Index Of
		/// <summary>
		/// Returns the first Category with this ID, or null; it does not return an index. It is a
		/// linear scan.
		/// </summary>
		public Category IndexOf(long categoryid)
		{
			Category ret = null;
			for(int i = 0;i < this.Count; i++)
			{
				if(this[i].ID == categoryid)
				{
					ret = this[i];
					break;
				}
			}
			return ret;

		}
		#endregion

		#region Category Add
		/// <summary>
		/// Creates and adds a <see cref="SyleLix.Library.BOL.Category"/> object
		/// </summary>
		/// <param name="BoardID">Board of the Category</param>
		/// <param name="Name">Name of the Category</param>
		/// <param name="Position">Position of the Category</param>
		/// <returns>Index of the added object</returns>
		public int Add(long BoardID, string Name, int Position)
		{
			// The database create runs first, so a failed create leaves this collection unchanged.
			Category category = DALHelper.GetDatabase().AdminCategoryCreate(_session, BoardID, Name, Position);
			return this.Add(category);
		}

		/// <summary>
		/// Adds a <see cref="SyleLix.Library.BOL.Category"/> object
		/// </summary>
		/// <param name="value"><see cref="SyleLix.Library.BOL.Category"/> object</param>
		/// <returns>Index of the added object</returns>
		public int Add(Category value)
		{
			return List.Add(value);
		}
		#endregion

		
		public int IndexOf(Category value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Category value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Category value)
		{
			List.Remove(value);
		}

		public bool Contains(Category value) 
		{
			return List.Contains(value);
		}

		#region CollectionBase overrides
		/// <summary>
		/// This is an exact type match, so subclasses of Category are rejected. A null value throws
		/// NullReferenceException from GetType rather than ArgumentException.
		/// </summary>
		protected override void OnInsert(int index, Object value) 
		{
			if (value.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException("value must be of type Category.", "value");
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
		/// CollectionBase calls OnValidate before OnInsert, OnRemove and OnSet, so those checks
		/// repeat this one.
		/// </summary>
		protected override void OnValidate(Object value) 
		{
			if (value.GetType() != Type.GetType(OBJECT_TYPE))
				throw new ArgumentException(OBJECT_TYPE_ERROR);
		}
		#endregion

		#endregion
	}
}
