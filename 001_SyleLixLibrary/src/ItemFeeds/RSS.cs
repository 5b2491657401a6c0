using System;
using SyleLix.Library.DAL;
using SyleLix.Library.BOL;

namespace SyleLix.Library.ItemFeeds
{
    /// <summary>
    /// Gets all the RSS feeds
    /// </summary>
    public class RSS
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        public RSS()
        {

        }

        /// <summary>
        /// Returns the given count of posts.
        /// </summary>
        /// <param name="Session">UserSession Object.</param>
        /// <param name="Count">How many posts to retrieve</param>
        /// <returns>returns a collections of posts.</returns>
        public Feeds GetPosts(UserSession Session, int Count)
        {
            // GetPosts and GetForumPosts share FeedRSS, and here 0 fills the forum ID. A ForumID
            // of 0 passed to GetForumPosts therefore makes exactly this call.
            return DALHelper.GetDatabase().FeedRSS(Session, 0, Count);
        }

        /// <summary>
        /// Returns a given forum's posts less than count.
        /// </summary>
        /// <param name="Session">UserSession Object.</param>
        /// <param name="ForumID">Forum ID</param>
        /// <param name="Count">How many posts to retrieve</param>
        /// <returns>returns a collections of posts.</returns>
        public Feeds GetForumPosts(UserSession Session, long ForumID, int Count)
        {
            // Count is not validated, so zero or negative values reach the database call
            // unchanged.
            return DALHelper.GetDatabase().FeedRSS(Session, ForumID, Count);
        }

        /// <summary>
        /// Returns a given category's posts less than the count
        /// </summary>
        /// <param name="Session">UserSession Object.</param>
        /// <param name="CategoryID">Category ID</param>
        /// <param name="Count">How many posts to retrieve</param>
        /// <returns>returns a collections of posts.</returns>
        public Feeds GetCategoryPosts(UserSession Session, long CategoryID, int Count)
        {
            // Categories go through a separate database method, not FeedRSS, so a category ID is
            // never treated as a forum ID.
            return DALHelper.GetDatabase().FeedRSSCategory(Session, CategoryID, Count);
        }
    }
}
