using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
    /// SyleLix Censor BOL, all external code should only use this object and 
    /// the public methods within. <see cref="SyleLix.Library.BOL.Censors"/> 
	/// </summary>
	public class Censor : BaseBOLObject
	{
		#region Private Variables 
		private long _id;
		private string _find;
		private string _replacewith;
		#endregion

		#region Constructors
		/// <summary>
		/// Find and Replace must be non-null and non-empty. These throw ArgumentNullException or
		/// ArgumentOutOfRangeException, while the setters throw a plain Exception.
		/// </summary>
		public Censor(long ID, string Find, string Replace)
		{
			if (Find == null) throw new ArgumentNullException("Find");
			if (Find.Length == 0) throw new ArgumentOutOfRangeException("Find");
			if (Replace == null) throw new ArgumentNullException("Replace");
			if (Replace.Length == 0) throw new ArgumentOutOfRangeException("Replace");

			_id = ID;
			_find = Find;
			_replacewith = Replace;
		}
		#endregion

		#region Properties
		public long ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Find
		{
			get { return _find; }
			set
			{
				// The same non-empty rule applies after construction.
				if (value == null || value.Length == 0) throw new Exception("Invalid Find Property");
				_find = value;
			}
		}

		public string ReplaceWith
		{
			get { return _replacewith; }
			set
			{
				if (value == null || value.Length == 0) throw new Exception("Invalid ReplaceWith Property");
				_replacewith = value;
			}
		}
		#endregion

		#region Not Implemented

		/// <summary>
		/// Always throws; censors are added and deleted through Admin.
		/// </summary>
		public override void Save()
		{
			throw new Exception("Not Implemented");
		}

		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}

		#endregion
	}
}
