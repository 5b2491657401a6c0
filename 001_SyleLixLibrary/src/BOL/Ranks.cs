/*
 * Keeps Rank objects in a typed list. The indexer and the Add, Insert, Remove, IndexOf and
 * Contains methods pass items straight to the inherited List. The overridden hooks throw
 * ArgumentException for any item whose runtime type is not exactly Rank.
 */
using System;


namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Ranks.
	/// </summary>
	public class Ranks : SyleLix.Library.Objects.BaseBOLCollection
	{
		/// <summary>
		/// The name is resolved with Type.GetType on each check and compared for exact equality, so
		/// a class derived from Rank is rejected as well.
		/// </summary>
		private const string OBJECT_TYPE		= "SyleLix.Library.BOL.Rank";
		private const string OBJECT_TYPE_ERROR	= "Must be of type Rank";

		public Ranks()
		{
		}

		public Rank this[int index]
		{
			get { return (Rank)List[index];	} 
			set { List[index] = value; } 
		}

		public int Add(Rank value) 
		{
			return List.Add(value);
		}

		public int IndexOf(Rank value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Scans in order and returns the first Rank whose ID equals RankID, or null when nothing
		/// matches or the list is empty. With duplicate IDs, later entries are never returned.
		/// </summary>
		public Rank IndexOf(long RankID)
		{
			Rank thereturn = null;
			for(int i=0; i<Count; i++)
			{
				if(this[i].ID == RankID)
				{
					thereturn = this[i];
					break;
				}
			}
			return thereturn;
		}


		public void Insert(int index, Rank value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Rank value) 
		{
			List.Remove(value);
		}

		public bool Contains(Rank value) 
		{
			return List.Contains(value);
		}

		protected override void OnInsert(int index, object value) 
		{
			if ( value.GetType() != System.Type.GetType(OBJECT_TYPE) )
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}
    
		protected override void OnRemove(int index, object value) 
		{
			if ( value.GetType() != System.Type.GetType(OBJECT_TYPE) )
				throw new ArgumentException(OBJECT_TYPE_ERROR, "value");
		}
    
		protected override void OnSet(int index, object oldValue, object newValue) 
		{
			if ( newValue.GetType() != System.Type.GetType(OBJECT_TYPE) )
				throw new ArgumentException(OBJECT_TYPE_ERROR, "newValue");
		}
    
		protected override void OnValidate(object value) 
		{
			if (value.GetType() != System.Type.GetType(OBJECT_TYPE)) 
				throw new ArgumentException(OBJECT_TYPE_ERROR);
		}
	}

}
