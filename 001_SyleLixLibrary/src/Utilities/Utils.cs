using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SyleLix.Library.BOL;
using SyleLix.Library.DAL;
using SyleLix.Library.Utilities.HighLightLanguage;

namespace SyleLix.Library.Utilities
{
	/// <summary>
	/// General helper routines used by the BOL and the website
	/// </summary>
	public class Utils
	{
		#region Private Variables
		/// <summary>
		/// Empty when the parameterless constructor is used, so smilie images get the path
		/// "/img/smilies/...".
		/// </summary>
		private string _url = string.Empty;
		#endregion

		#region Constructors
		public Utils()
		{
		}

		/// <summary>
		/// Creates the helper for a board
		/// </summary>
		/// <param name="URL">Base URL of the board (no trailing slash), used for smilie images</param>
		public Utils(string URL)
		{
			_url = URL == null ? string.Empty : URL.TrimEnd('/');
		}
		#endregion

		#region Parameter Validation
		/// <summary>
		/// Checks a string parameter against its maximum length
		/// </summary>
		public void ValidateParam(string Name, string Value, int MaxLength, out string Result)
		{
			// Null passes. Length counts UTF-16 chars.
			if (Value != null && Value.Length > MaxLength)
				throw new ArgumentOutOfRangeException(Name, "Maximum length is " + MaxLength.ToString() + " chars");
			Result = Value;
		}

		/// <summary>
		/// Checks a numeric parameter is not negative
		/// </summary>
		public void ValidateParam(string Name, long Value, out long Result)
		{
			// Zero is accepted.
			if (Value < 0)
				throw new ArgumentOutOfRangeException(Name);
			Result = Value;
		}
		#endregion

		#region Conversions
		/// <summary>
		/// Converts a string to an int, returning the default when it is not a number
		/// </summary>
		/// <param name="Value">String to convert</param>
		/// <param name="Default">Value returned when the string is empty or not a number</param>
		/// <returns>The number</returns>
		public int StrToIntDef(string Value, int Default)
		{
			int result;
			// Surrounding spaces and a leading sign are accepted, and the culture is fixed. " 42 "
			// gives 42, while "1,000" and out-of-range text give Default.
			if (Value != null && int.TryParse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return Default;
		}

		/// <summary>
		/// Converts a string to a long, returning the default when it is not a number
		/// </summary>
		/// <param name="Value">String to convert</param>
		/// <param name="Default">Value returned when the string is empty or not a number</param>
		/// <returns>The number</returns>
		public long StrToIntDef(string Value, long Default)
		{
			long result;
			if (Value != null && long.TryParse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return Default;
		}

		/// <summary>
		/// Converts a string to a short, returning the default when it is not a number in range
		/// </summary>
		/// <param name="Value">String to convert</param>
		/// <param name="Default">Value returned when the string is empty or not a number</param>
		/// <returns>The number</returns>
		public short StrToInt(string Value, short Default)
		{
			short result;
			// "40000" is beyond the short range and returns Default.
			if (Value != null && short.TryParse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return Default;
		}

		/// <summary>
		/// Converts a settings flag ("T"/"F", also "true"/"false", "1"/"0", "Y"/"N") to a bool
		/// </summary>
		/// <param name="Value">Flag to convert</param>
		/// <returns>true for T, True, Y, Yes, 1; false for anything else</returns>
		public bool StrToBool(string Value)
		{
			if (Value == null)
				return false;
			// Anything not listed, including "F", "", "N" and "0", gives false.
			switch (Value.Trim().ToUpperInvariant())
			{
				case "T":
				case "TRUE":
				case "Y":
				case "YES":
				case "1":
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Converts a bool to the flag the board settings keep
		/// </summary>
		/// <param name="Value">Value to convert</param>
		/// <returns>"T" or "F"</returns>
		public string BoolToStr(bool Value)
		{
			return Value ? "T" : "F";
		}
		#endregion

		#region Dates
		/// <summary>
		/// Formats the date of a post: "Today hh:mm", "Yesterday hh:mm" or the date and time
		/// </summary>
		/// <param name="Date">Date of the post</param>
		/// <returns>The formatted date</returns>
		public static string GeneratePostDate(DateTime Date)
		{
			// The comparison uses the server's local date and ignores time of day. Future dates
			// and older ones get the full format. MMM follows the current culture.
			DateTime today = DateTime.Today;
			if (Date.Date == today)
				return "Today " + Date.ToString("HH:mm");
			if (Date.Date == today.AddDays(-1))
				return "Yesterday " + Date.ToString("HH:mm");
			return Date.ToString("dd MMM yyyy HH:mm");
		}

		/// <summary>
		/// Formats a date and time for display
		/// </summary>
		/// <param name="Date">Date to format</param>
		/// <returns>The formatted date</returns>
		public static string FormatDate(DateTime Date)
		{
			return Date.ToString("dd MMM yyyy HH:mm");
		}
		#endregion

		#region Database Information
		/// <summary>
		/// Name of the database the board runs on (DNFConfig.xml PoweredByDatabase)
		/// </summary>
		public static string PoweredBy
		{
			get
			{
				// GetDatabase is called before the static PoweredBy is read; keep that order.
				DALHelper.GetDatabase();
				return DALHelper.PoweredBy;
			}
		}

		/// <summary>
		/// Web site of the database the board runs on (DNFConfig.xml PoweredByURL)
		/// </summary>
		public static string PoweredByURL
		{
			get
			{
				DALHelper.GetDatabase();
				return DALHelper.PoweredByURL;
			}
		}

		/// <summary>
		/// Version reported by the database server
		/// </summary>
		public static string DatabaseVersion
		{
			get { return DALHelper.GetDatabase().DatabaseVersion; }
		}
		#endregion

		/// <summary>
		/// Whether the address is a web (http or https) address, the only kind shown as a link
		/// </summary>
		public static bool IsWebAddress(string Address)
		{
			return Address != null && Regex.IsMatch(Address, "^https?://", RegexOptions.IgnoreCase);
		}

		#region Post Processing
		/// <summary>
		/// lang allows letters and #, so "c#" is accepted. With Singleline a block spans lines, and
		/// the first [/code] closes it.
		/// </summary>
		private static readonly Regex _codeBlock = new Regex(@"\[code(?:=(?<lang>[A-Za-z#]+))?\](?<code>.*?)\[/code\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// This runs on encoded text, so a quote inside src arrives as &amp;quot;.
		/// </summary>
		private static readonly Regex _imgTag = new Regex(@"\[img\](?<src>[^\[\]\s]+?)\[/img\]", RegexOptions.IgnoreCase);
		private static readonly Regex _urlTag = new Regex(@"\[url\](?<href>https?://[^\[\]\s]+?)\[/url\]", RegexOptions.IgnoreCase);
		/// <summary>
		/// Singleline lets the link text span lines. The href must start with http or https.
		/// </summary>
		private static readonly Regex _urlNamedTag = new Regex(@"\[url=(?<href>https?://[^\[\]\s]+?)\](?<text>.*?)\[/url\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// The text may not contain an opening quote tag, so each match is an innermost quote.
		/// </summary>
		private static readonly Regex _quoteTag = new Regex(@"\[quote(?:=(?<name>[^\]]*))?\](?<text>(?:(?!\[quote(?:=[^\]]*)?\]).)*?)\[/quote\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private const string CODE_MARKER = "\u0001CODE{0}\u0001";

		/// <summary>
		/// Turns the text of a post into HTML: encodes it, applies the board's censors, then
		/// (when allowed) the smilies, [img] tags and the BBCode ([b] [i] [u] [url] [url=...] of http and https
		/// addresses, [quote] [quote=name] [code] [code=csharp] [code=sql]); line breaks become &lt;br&gt;.
		/// </summary>
		/// <param name="Session">Session of the reader (used to read the censors)</param>
		/// <param name="Text">Raw text of the post</param>
		/// <param name="ShowSmilies">Replace smilie codes by images</param>
		/// <param name="ShowImgTags">Turn [img] tags into images</param>
		/// <param name="ShowBBCode">Turn BBCode into HTML</param>
		/// <returns>HTML of the post</returns>
		public string PreProcessPost(UserSession Session, string Text, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			if (Text == null || Text.Length == 0)
				return string.Empty;

			// Encoding comes first, so the user's own markup shows as text and the later steps add
			// the only real tags.
			string html = HttpUtility.HtmlEncode(Text);
			// Censoring runs before code blocks are extracted, so censored words are replaced
			// inside code as well.
			html = ApplyCensors(Session, html);

			// keep code blocks out of the smilies, tags and line breaks
			ArrayList codeBlocks = new ArrayList();
			if (ShowBBCode)
			{
				// Code is pulled out before smilies and line breaks, so ":)" stays text and
				// newlines stay inside <pre>. The marker number is the index in codeBlocks.
				html = _codeBlock.Replace(html, delegate(Match m)
				{
					codeBlocks.Add(FormatCode(m.Groups["code"].Value, m.Groups["lang"].Value));
					return string.Format(CODE_MARKER, codeBlocks.Count - 1);
				});
			}

			if (ShowSmilies)
				html = new Smilies(_url).ReplaceSmilies(html);

			if (ShowImgTags)
				html = _imgTag.Replace(html, "<img src=\"${src}\" border=\"0\" alt=\"\">");

			if (ShowBBCode)
				html = ApplyBBCode(html);

			// CRLF and lone CR become LF first, so "a\r\nb" gives "a<br>b" with one <br>, not two.
			html = html.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br>");

			// Blocks are restored after the line-break step, so their newlines are kept.
			for (int i = 0; i < codeBlocks.Count; i++)
				html = html.Replace(string.Format(CODE_MARKER, i), (string)codeBlocks[i]);

			return html;
		}

		/// <summary>
		/// Replaces the words of the board's censor list (case insensitive)
		/// </summary>
		private static string ApplyCensors(UserSession Session, string Html)
		{
			if (Session == null)
				return Html;

			Censors censors;
			try
			{
				// Any exception leaves the text uncensored.
				censors = DALHelper.GetDatabase().AdminCensorGet(Session);
			}
			catch
			{
				// no censor list for this session: show the text as it is
				return Html;
			}

			for (int i = 0; i < censors.Count; i++)
			{
				Censor censor = censors[i];
				if (censor.Find == null || censor.Find.Length == 0)
					continue;
				// Html is already encoded, so the censor is encoded too: "a&b" has to match
				// "a&amp;b".
				string find = HttpUtility.HtmlEncode(censor.Find);
				string replace = HttpUtility.HtmlEncode(censor.ReplaceWith == null ? string.Empty : censor.ReplaceWith);
				// Escape makes the censor literal, and doubling $ keeps "$1" in the replacement as
				// plain text instead of a group reference.
				Html = Regex.Replace(Html, Regex.Escape(find), replace.Replace("$", "$$"), RegexOptions.IgnoreCase);
			}
			return Html;
		}

		/// <summary>
		/// Replaces the inline BBCode tags by HTML
		/// </summary>
		private static string ApplyBBCode(string Html)
		{
			// The match is lazy, so "[b]a[/b] [b]c[/b]" gives two bold runs. A tag left unclosed
			// stays as text.
			Html = Regex.Replace(Html, @"\[b\](.*?)\[/b\]", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Html = Regex.Replace(Html, @"\[i\](.*?)\[/i\]", "<i>$1</i>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Html = Regex.Replace(Html, @"\[u\](.*?)\[/u\]", "<u>$1</u>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			Html = _urlTag.Replace(Html, "<a href=\"${href}\" target=\"_blank\">${href}</a>");
			Html = _urlNamedTag.Replace(Html, "<a href=\"${href}\" target=\"_blank\">${text}</a>");

			// innermost quotes first, so nested quotes nest
			string previous;
			// Each pass replaces the innermost quotes. Two nested levels take two passes, plus one
			// pass that finds no change.
			do
			{
				previous = Html;
				Html = _quoteTag.Replace(Html, delegate(Match m)
				{
					string text = m.Groups["text"].Value.Trim('\r', '\n');
					string name = m.Groups["name"].Value.Trim();
					string header = name.Length == 0 ? "Quote:" : name + " wrote:";
					return string.Format("<div class=\"Quote\"><div class=\"QuoteHeader\">{0}</div>{1}</div>", header, text);
				});
			}
			while (previous != Html);

			return Html;
		}

		/// <summary>
		/// Formats a [code] block, highlighting C# or SQL
		/// </summary>
		private static string FormatCode(string Code, string Language)
		{
			// Blank first and last lines are removed so they do not show inside <pre>.
			Code = Code.Trim('\r', '\n');
			HighlightBase language = null;
			// Language is empty when no =lang was given. That, like any unlisted language, gives a
			// plain <pre>.
			switch (Language.ToLowerInvariant())
			{
				case "csharp":
				case "c#":
				case "cs":
					language = new CSharp();
					break;
				case "sql":
					language = new sql();
					break;
			}
			if (language != null)
				Code = Highlight(Code, language);
			return string.Format("<pre class=\"Code\">{0}</pre>", Code);
		}

		/// <summary>
		/// Wraps comments, key words and key types of the (HTML encoded) code in spans
		/// with the classes codeComment, codeKeyword and codeType
		/// </summary>
		private static string Highlight(string Code, HighlightBase Language)
		{
			ArrayList keywords;
			ArrayList keytypes;
			Language.KeyWords(out keywords);
			Language.KeyTypes(out keytypes);
			bool ignoreCase = Language is sql;

			Regex words = BuildWordRegex(keywords, ignoreCase);
			Regex types = BuildWordRegex(keytypes, ignoreCase);
			// Comments are found first, and words are highlighted only between comments, never
			// inside one.
			Regex comments = new Regex(Language.Comments());

			StringBuilder sb = new StringBuilder();
			int pos = 0;
			foreach (Match m in comments.Matches(Code))
			{
				sb.Append(HighlightWords(Code.Substring(pos, m.Index - pos), words, types));
				sb.AppendFormat("<span class=\"codeComment\">{0}</span>", m.Value);
				pos = m.Index + m.Length;
			}
			sb.Append(HighlightWords(Code.Substring(pos), words, types));
			return sb.ToString();
		}

		private static Regex BuildWordRegex(ArrayList Words, bool IgnoreCase)
		{
			// Null means nothing of that kind is highlighted.
			if (Words == null || Words.Count == 0)
				return null;
			StringBuilder sb = new StringBuilder();
			foreach (string w in Words)
			{
				if (sb.Length > 0)
					sb.Append('|');
				sb.Append(Regex.Escape(w));
			}
			// not inside an HTML entity such as &quot;
			return new Regex(@"(?<![&#\w])\b(" + sb.ToString() + @")\b(?!;)", IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
		}

		private static string HighlightWords(string Code, Regex Words, Regex Types)
		{
			// one pass over both lists, so a span inserted is never matched again
			if (Words == null && Types == null)
				return Code;
			StringBuilder sb = new StringBuilder();
			int pos = 0;
			while (pos < Code.Length)
			{
				Match w = Words == null ? Match.Empty : Words.Match(Code, pos);
				Match t = Types == null ? Match.Empty : Types.Match(Code, pos);
				Match next;
				string cls;
				// The earliest match wins. On a tie the keyword wins, so a word in both lists is a
				// keyword.
				if (w.Success && (!t.Success || w.Index <= t.Index))
				{
					next = w;
					cls = "codeKeyword";
				}
				else if (t.Success)
				{
					next = t;
					cls = "codeType";
				}
				else
					break;
				sb.Append(Code, pos, next.Index - pos);
				sb.AppendFormat("<span class=\"{0}\">{1}</span>", cls, next.Value);
				// Each match is at least one char long, so pos always advances and the loop ends.
				pos = next.Index + next.Length;
			}
			if (pos < Code.Length)
				sb.Append(Code, pos, Code.Length - pos);
			return sb.ToString();
		}
		#endregion
	}
}
