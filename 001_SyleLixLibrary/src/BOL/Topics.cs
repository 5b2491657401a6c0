/*
 * Keeps Topic objects in a typed list whose members forward to the inherited List. The overridden
 * insert, remove, set and validate hooks throw ArgumentException whenever an item's runtime type
 * is not exactly Topic.
 */
using System;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Topics.
	/// </summary>
	public class Topics : SyleLix.Library.Objects.BaseBOLCollection
	{
		/// <summary>
		/// Looked up by name with Type.GetType on each hook call. The exact-type comparison means
		/// subclasses of Topic are refused too.
		/// </summary>
		private const string OBJECT_TYPE		= "SyleLix.Library.BOL.Topic";
		private const string OBJECT_TYPE_ERROR	= "Must be of type Topic";

		public Topics()
		{
		}

		public Topic this[int index]
		{
			get { return (Topic)List[index];	} 
			set { List[index] = value; } 
		}

		public int Add(Topic value) 
		{
			return List.Add(value);
		}

		public int IndexOf(Topic value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Linear scan that returns the first Topic with a matching ID, or null for no match or an
		/// empty list. Duplicates after the first are never reached.
		/// </summary>
		public Topic IndexOf(long TopicID)
		{
			Topic thereturn = null;
			for(int i=0; i<Count; i++)
			{
				if(this[i].ID == TopicID)
				{
					thereturn = this[i];
					break;
				}
			}
			return thereturn;
		}


		public void Insert(int index, Topic value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Topic value) 
		{
			List.Remove(value);
		}

		public bool Contains(Topic value) 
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
