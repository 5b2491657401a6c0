using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SyleLix.Library.Utilities
{
	/// <summary>
	/// Replaces smilie codes such as :) by their images under img/smilies/ of the board
	/// </summary>
	public class Smilies
	{
		#region Private Variables
		private string _url;

		// codes and images as the help page (Help/Controls/Smilies) lists them
		private static readonly string[] _codes = {
			":-)", ":)",
			":-|", ":|",
			":-(", ":(",
			":D",
			":-O", ":O",
			";-)", ";)",
			":-\\", ":\\",
			":-P", ":P",
			":lol:", ":mad:", ":rolleyes:", ":cool:",
			":banana:", ":boxing:", ":censor:", ":clown:", ":cop:", ":shutup:", ":turnip:", ":whistle:" };

		/// <summary>
		/// _images[i] is the image for _codes[i]. Both arrays must keep the same length and order,
		/// or a code shows the wrong image or indexes past the end.
		/// </summary>
		private static readonly string[] _images = {
			"smile.png", "smile.png",
			"neutral.png", "neutral.png",
			"sad.png", "sad.png",
			"big_smile.png",
			"yikes.png", "yikes.png",
			"wink.png", "wink.png",
			"hmm.png", "hmm.png",
			"tongue.png", "tongue.png",
			"lol.png", "mad.png", "roll.png", "cool.png",
			"banana.gif", "boxing.gif", "censor.gif", "clown.gif", "cop.gif", "shutup.gif", "turnip.gif", "whistle.gif" };

		/// <summary>
		/// Static initialisers run in text order. This line follows both arrays, so BuildRegex sees
		/// them filled. Moved above them, it would find _codes null.
		/// </summary>
		private static readonly Regex _smilie = BuildRegex();
		#endregion

		#region Constructors
		/// <summary>
		/// Creates the replacer for a board
		/// </summary>
		/// <param name="URL">Base URL of the board (no trailing slash)</param>
		public Smilies(string URL)
		{
			// Without the trailing slash, "a/b/" becomes "a/b", and the image path has no double
			// slash.
			_url = URL == null ? string.Empty : URL.TrimEnd('/');
		}
		#endregion

		#region Methods
		/// <summary>
		/// Replaces the smilie codes of the (HTML encoded) text by image tags
		/// </summary>
		/// <param name="Text">Text to process</param>
		/// <returns>The text with images</returns>
		public string ReplaceSmilies(string Text)
		{
			// Null and empty text come back unchanged.
			if (Text == null || Text.Length == 0)
				return Text;

			return _smilie.Replace(Text, delegate(Match m)
			{
				// The regex is built only from _codes and is case sensitive, so m.Value is always
				// in _codes and i is never -1.
				int i = Array.IndexOf(_codes, m.Value);
				string image = _images[i];
				// the png smilies are shown at 15x15, the animated gifs at their own size
				if (image.EndsWith(".png"))
					return string.Format("<img src=\"{0}/img/smilies/{1}\" border=\"0\" width=\"15\" height=\"15\" alt=\"{2}\">", _url, image, m.Value);
				return string.Format("<img src=\"{0}/img/smilies/{1}\" border=\"0\" alt=\"{2}\">", _url, image, m.Value);
			});
		}

		private static Regex BuildRegex()
		{
			StringBuilder sb = new StringBuilder();
			// the long codes first, so :-) wins over :) and :lol: over :l
			string[] codes = (string[])_codes.Clone();
			// Sorted longest first. Codes of equal length cannot both match at one position, so
			// their relative order does not matter.
			Array.Sort(codes, delegate(string a, string b) { return b.Length.CompareTo(a.Length); });
			foreach (string code in codes)
			{
				if (sb.Length > 0)
					sb.Append('|');
				sb.Append(Regex.Escape(code));
			}
			// never inside an HTML entity such as &quot;)
			return new Regex(@"(?<!&#?\w+)(" + sb.ToString() + ")");
		}
		#endregion
	}
}
