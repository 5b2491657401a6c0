using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using System;
namespace SyleLix.Library.BOL
{

	/// <summary>
	/// SyleLix Category BOL, all external code should only use this object and 
	/// the public methods within. <see cref="SyleLix.Library.BOL.Forums"/> 
	/// </summary>
	public class Category: BaseBOLObject
	{
        #region Private Data Members

        private long _boardid;
		private long _id;
		private string _name;
		private int _position;
		private UserSession _session;
		private Forums _forums = null;

		#endregion
		
		#region Constructor
		/// <summary>
		/// Nothing is validated here, and the forum list is left unloaded until Forums is first
		/// read.
		/// </summary>
		public Category(UserSession Session, long BoardID, long CategoryID, string Name, int Position)
		{
			_boardid = BoardID;
			_id = CategoryID;
			_name = Name;
			_position = Position;
			_session = Session;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Collections of Forums
		/// </summary>
		public Forums Forums
		{
			get
			{
				// Loaded lazily with this category's session and cached until Add clears it.
				if (_forums == null)
					_forums = DALHelper.GetDatabase().GetForums(_session, this);

				return _forums;
			}			
		}

		public long BoardID
		{
			get	{return _boardid;}
		}

		public long ID
		{
			get {return _id;}
			set {_id = value;}
		}
		public string Name
		{
			get	{return _name;}
			set	{_name = value;}
		}
		public int Position
		{
			get	{return _position;}
			set	{_position = value;}
		}
		#endregion
		
		#region Methods

		public void Add(Forum forum)
		{
			if(forum == null) throw new ArgumentNullException("forum");
			// Reading Forums here may hit the database first. The list is then discarded, so the
			// added forum appears on a later read only if the database returns it.
			Forums.Add(forum);
			this._forums = null;
		}

		public static Category Find(UserSession Session, long CategoryID)
		{
			return DALHelper.GetDatabase().CategoryGet(Session, CategoryID);
		}
		#endregion
		#region MustOverride Implementation
		/// <summary>
		/// Not Implemented	
		/// </summary>
		public override void Save()
		{
            // Save and Refresh always throw; changes go through Admin instead.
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
	}
}
