using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{
	/// <summary>
	/// SyleLix Rank BOL, all external code should only use this object and 
	/// the public methods within. <see cref="SyleLix.Library.BOL.Ranks"/> 
	/// </summary>
	public class Rank : BaseBOLObject
	{
		#region Private Variables 
		private long _id;
		private string _name;
		private short _minposts;
		#endregion
		#region Constructors
		/// <summary>
		/// The constructor skips the checks the setters apply, so it accepts any name and a
		/// negative minimum.
		/// </summary>
		public Rank(long ID, string Name, short MinimumPosts)
		{
			
			_id = ID;
			_name = Name;
			_minposts = MinimumPosts;
		}
		#endregion
		#region Methods

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Save()
		{
            throw new Exception("Not Implemented");
		}

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Refresh()
		{
			throw new Exception("Not Implemented");
		}
		#endregion
		#region Properties
		public long ID
		{
			get {return _id;}
			set	{_id = value;}
		}

		public string Name
		{
			get {return _name;}
			set	
			{
				// The name must be 1 to 100 characters; a null value throws NullReferenceException
				// from value.Length.
				if ((value.Length < 1) || (value.Length > 100))
					throw new ArgumentOutOfRangeException("Name");
				_name = value;
			}
		}

		public short MinimumPosts
		{
			get {return _minposts;}
			set
			{
				// The minimum is a short, so the accepted range is 0 to 32767.
				if (value < 0)
					throw new ArgumentOutOfRangeException("MinimumPosts");
				_minposts = value;

			}
		}
		#endregion
	}
}
