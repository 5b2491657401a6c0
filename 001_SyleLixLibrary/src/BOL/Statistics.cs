/*
 * Reads board and online-user statistics for a session from the database layer and returns them
 * through out parameters. Only the online figures are retried when the call throws.
 */
using System;

namespace SyleLix.Library.BOL
{
	/// <summary>
	/// Summary description for Statistics.
	/// </summary>
	public class Statistics
	{
		private UserSession _session;

		public Statistics(UserSession Session)
		{
			_session = Session;
		}


		public void BoardStatistics(out string LatestUser, out long LatestUserID, out long TotalUsers, out long TopicCount, out long PostCount)
		{
			DAL.DALHelper.GetDatabase().StatisticsBoard(_session, out LatestUser, out LatestUserID, out TotalUsers, out TopicCount, out PostCount);
		}


		public void OnlineStatistics(out long RegisteredUsers, out long Guests, out long Administrators, out long Moderators, out long MaxUsers, out DateTime MaxUsersDateTime)
		{
			// Every out parameter gets a value before the loop, as the compiler requires on all
			// paths out.
			RegisteredUsers		= 0;
			Guests				= 0;
			Administrators		= 0;
			Moderators			= 0;
			MaxUsers			= 0;
			MaxUsersDateTime	= System.DateTime.Now;

			// This makes MaxDBAttempts + 1 tries. For example, with 2, i runs 0, 1, 2: two
			// failures are swallowed and the third is rethrown, while break exits after the first
			// success.
			for(int i=0; i<=Consts.Constants.MaxDBAttempts; ++i)
			{
				try
				{
					DAL.DALHelper.GetDatabase().StatisticsOnlineUsers(_session, 
						out RegisteredUsers, 
						out Guests, 
						out Administrators, 
						out Moderators, 
						out MaxUsers, 
						out MaxUsersDateTime);
				}
				catch
				{
					if(i==Consts.Constants.MaxDBAttempts)
						throw;

					continue;
				}
				break;
			}
		}
	}
}
