using System.Collections;

namespace SyleLix.Library.Utilities.HighLightLanguage
{
	/// <summary>
	/// Base class for the language definitions used by syntax highlighting.
	/// </summary>
	public abstract class HighlightBase
	{
        /// <summary>
        /// Implementations must assign List before returning, as C# requires for out parameters.
        /// </summary>
        public abstract void KeyWords(out ArrayList List);
		public abstract void KeyTypes (out ArrayList List);
		public abstract string Comments();
	}
}
