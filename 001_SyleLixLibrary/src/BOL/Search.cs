/*
 * Runs a post search for one session through the database layer, passing every filter on unchanged
 * except the two text fields.
 */
using System;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Search.
	/// </summary>
	public class Search
	{
		private UserSession _session;

		public Search(UserSession Session)
		{
			if(Session==null) throw new Exception("Invalid Session param");
			_session = Session;
		}

		public Posts DoSearch(string Text, string Author, Forum forum, int Type, int SortBy, bool Ascending, DateTime DateAfter, int ResultType, int Count)
		{
			string text = Text;
			string author = Author;

			// Each single quote is doubled, so O'Brien becomes O''Brien. A null Text or Author
			// fails here, before any database call.
			text = text.Replace("'","''");
			author = author.Replace("'","''");

			return DAL.DALHelper.GetDatabase().DoSearch(_session, text, author, forum, Type, SortBy, Ascending, DateAfter, ResultType, Count);
		}

	}
}
