using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
	/// Typed collection for the SyleLix.Library.BOL.Censor BOL objects
	/// </summary>
	public class Censors: BaseBOLCollection
	{
		#region Constances
		/// <summary>
		/// The type name resolves only while Censor lives in this assembly. An unresolved name
		/// gives null and rejects every element.
		/// </summary>
		private const string OBJECT_TYPE = "SyleLix.Library.BOL.Censor";
		private const string OBJECT_TYPE_ERROR = "Must be of type Censor";
		#endregion
		
		#region Constructors
		/// <summary>
		/// Filled by callers through Add; the collection holds no session.
		/// </summary>
		public Censors()
		{
		}

		#endregion
		#region Type Specific Methods
		public Censor this[int index] 
		{
			get{return (Censor)List[index];}
			set	{List[index] = value;}
		}
		
		#region Methods
		/// <summary>
		/// Adds a <see cref="SyleLix.Library.BOL.Censor"/> object
		/// </summary>
		/// <param name="value"><see cref="SyleLix.Library.BOL.Censor"/> object
		/// </param>
		/// <returns>Index of the added object</returns>
        public int Add(Censor value)
		{
			return List.Add(value);
		}

		public int IndexOf(Censor value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Returns the first Censor with this ID, or null; it does not return an index. It is a
		/// linear scan.
		/// </summary>
		public Censor IndexOf(long CensorID)
		{
			Censor ret = null;
			for(int i = 0;i < this.Count; i++)
			{
				if(this[i].ID == CensorID)
				{
					ret = this[i];
					break;
				}
			}
			return ret;
		}

		public void Insert(int index, Censor value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Censor value)
		{
			List.Remove(value);
		}

		public bool Contains(Censor value) 
		{
			return List.Contains(value);
		}

		#region CollectionBase overrides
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
		/// Exact type match. A null value throws NullReferenceException here, and this runs before
		/// every insert, remove and set.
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
