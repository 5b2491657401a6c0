using SyleLix.Library.DAL;
using SyleLix.Library.BOL;

namespace SyleLix.Library.ItemFeeds
{
    /// <summary>
    /// Gets the top users
    /// </summary>
    public class Top
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        public Top()
        {

        }

        /// <summary>
        /// Gets the list of top authors on the Forum.
        /// </summary>
        /// <returns>Always returns null; top authors are not provided.</returns>
        public Users GetTopAuthors()
        {
            // Callers must test for null before using the result, because no Users collection is
            // ever built.
            return null;
        }        
    }
}
