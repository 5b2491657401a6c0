/*
 * Stores a post count and an optional forum ID, both set by the constructors.
 */
using System;
using System.Web;

using SyleLix.Library.BOL;
using SyleLix.Library.BLL;

namespace SyleLix.Library.Feeds {
  public class RSS {
    private int _count;
    private Int64 _forumid = 0;
    public RSS(int Count) { _count = Count; }
    /// <summary>
    /// Chains to the count constructor; without this overload the forum ID stays 0.
    /// </summary>
    public RSS(int Count, Int64 ForumID) : this(Count) { this._forumid = ForumID; }

    public Posts GetPosts(UserSession Session) { return null; }
  }
}
