using SyleLix.Library.DAL;
using SyleLix.Library.BOL;

namespace SyleLix.Library.ItemFeeds
{
    /// <summary>
    /// Gets the online users
    /// </summary>
    public class Online
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        public Online()
        {

        }

        /// <summary>
        /// Returns all users currently running in the UserSession.
        /// </summary>
        /// <param name="Session">UserSession object.</param>
        /// <returns>Online Users</returns>
        public Feeds GetUsers(UserSession Session)
        {
            // A database object is obtained from DALHelper on every call. Its result and the
            // session pass straight through without checks or caching.
            return DALHelper.GetDatabase().FeedOnlineUsers(Session);
        }
    }
}
