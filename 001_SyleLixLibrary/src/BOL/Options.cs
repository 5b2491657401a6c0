using SyleLix.Library.DAL;
using SyleLix.Library.Objects;
using SyleLix.Library.Enums;
using System;
namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Options BOL, all external code should only use this object and 
	/// the public methods within. 
	/// </summary>
	public class Options: BaseBOLObject
	{
		#region Constructors
		/// <summary>
		/// Settings are read and written straight through the database; this object holds no state.
		/// </summary>
		public Options()
		{
		}
		#endregion
		#region Methods

		#region MustOverride Implementation
		/// <summary>
		/// Not Implemented	
		/// </summary>
		public override void Save()
		{
		}

		/// <summary>
		/// Not Implemented
		/// </summary>
		public override void Refresh()
		{
		}
		#endregion

		/// <summary>
        /// Gets Board Settings
		/// </summary>
		/// <param name="BoardID">Board ID</param>
		/// <param name="Section">Settings section</param>
		/// <param name="Key">Settings key</param>
		/// <param name="Default">Value returned when the setting is empty or cannot be read</param>
		/// <returns>The setting value</returns>
		public string GetBoardSettings(long BoardID, string Section, string Key, string Default)
		{
			string ret;

			// Any exception from the database, or an empty result, yields Default. A null result
			// also ends at Default, because ret.Length throws and the catch handles it.
			try
			{
				DatabaseBaseClass database = DALHelper.GetDatabase();
                ret = database.GetBoardSettings(BoardID, Section, Key);
				if(ret.Length == 0)
				   ret = Default;
			}
			catch
			{
				ret =  Default;
			}

            return ret;
		}

        /// <summary>
        /// Sets a board setting
        /// </summary>
        /// <param name="Session"><see cref="SyleLix.Library.BOL.UserSession"/> object</param>
        /// <param name="Section">Settings section</param>
        /// <param name="Key">Settings key</param>
        /// <param name="Value">Settings value</param>
		public void SetBoardSettings(UserSession Session, string Section, string Key, string Value)
		{
            // No board id is taken; only the session goes to the database call.
            if (Session == null) throw new ArgumentNullException("Session");

			DatabaseBaseClass database = DALHelper.GetDatabase();
            database.SetBoardSettings(Session,Section,Key,Value);
		}
		#endregion
    }
}
