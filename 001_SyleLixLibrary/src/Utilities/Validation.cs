using System;
using System.Globalization;

namespace SyleLix.Library.Utilities
{
	/// <summary>
	/// Input checks shared by the BOL and the website
	/// </summary>
	public class Validation
	{
		/// <summary>
		/// Throws when the value is shorter than the minimum length
		/// </summary>
		public static void Check(string Value, int MinimumLength, string Name)
		{
			// The value is trimmed first, so null and whitespace-only values fail.
			if (Value == null || Value.Trim().Length < MinimumLength)
				throw new ArgumentException(Name + " must be at least " + MinimumLength.ToString() + " characters long", Name);
		}

		/// <summary>
		/// Throws when the value is not a whole number between Minimum and Maximum
		/// </summary>
		/// <param name="Value">Text entered</param>
		/// <param name="Minimum">Smallest value allowed</param>
		/// <param name="Maximum">Largest value allowed</param>
		/// <param name="Name">Name of the field, for the message</param>
		public static void Check(string Value, int Minimum, int Maximum, string Name)
		{
			long number;
			// Parsing into long lets "99999999999" get the range message instead of "must be a
			// number".
			if (Value == null || !long.TryParse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				throw new ArgumentException(Name + " must be a number", Name);
			if (number < Minimum || number > Maximum)
				throw new ArgumentOutOfRangeException(Name, Name + " must be between " + Minimum.ToString() + " and " + Maximum.ToString());
		}

		/// <summary>
		/// Checks that the value entered matches the expected one (case insensitive)
		/// </summary>
		/// <param name="Value">Text entered</param>
		/// <param name="Expected">Text expected (for example the text of the validation image)</param>
		/// <param name="MinimumLength">Minimum length of the text entered</param>
		/// <param name="Name">Name of the field, for the message</param>
		/// <returns>0 when they match, else not 0</returns>
		public static int Check(string Value, string Expected, int MinimumLength, string Name)
		{
			// A short or null Value throws here, so Value is not null below.
			Check(Value, MinimumLength, Name);
			if (Expected == null)
				return 1;
			// 0 only when both texts are equal ignoring case and surrounding spaces. A null
			// Expected gives 1.
			return string.Compare(Value.Trim(), Expected.Trim(), StringComparison.OrdinalIgnoreCase);
		}
	}
}
