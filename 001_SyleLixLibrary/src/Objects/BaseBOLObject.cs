namespace SyleLix.Library.Objects
{
	/// <summary>
	/// Base class for BOL objects
	/// </summary>
	public abstract class BaseBOLObject
	{
		/// <summary>
		/// Starts false and only Changed sets it; nothing in this class clears it again.
		/// </summary>
		private bool _isdirty;
		/// <summary>
		/// Flags the object as having been changed in memory
		/// </summary>
		public bool IsDirty
		{
			get {return _isdirty;}
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public BaseBOLObject()
		{
			_isdirty = false;
		}

		#region MustOverride
		/// <summary>
		/// Saves changes
		/// </summary>
		public abstract void Save();

		/// <summary>
		/// Refreshes properties
		/// </summary>
		public abstract void Refresh();
		#endregion
		/// <summary>
		/// Flags the object as have been Changed method then Save must be invoked 
		/// to store changes to a backend
		/// </summary>
		protected void Changed()
		{
			// Setting this flag persists nothing; only the subclass's Save does any storing.
			_isdirty = true;
		}
	}
}
