using System.Data.Common;

using SyleLix.Library;
using SyleLix.Library.BLL;
using SyleLix.Library.DL;
using SyleLix.Library.BOL;

namespace SyleLix.Library.Feeds {
  /// <summary>
  /// Top authors, posters, topic starters, etc.
  /// </summary>
  public class Top {
    /// <summary>
    /// Takes no settings, and the class keeps no fields between calls.
    /// </summary>
    public Top() { }
    public Users GetTopAuthors() { return null; }
  }
}
