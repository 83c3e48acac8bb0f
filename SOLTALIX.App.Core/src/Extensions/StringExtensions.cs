/*
 * String helpers for display and input: capitalising the first character, replacing the last
 * match, parsing to a nullable int, URI-escaping, spacing a six-character postcode, and detecting
 * or cleaning up HTML text.
 */
using System;
using System.Text.RegularExpressions;

namespace SOLTALIX.App.Core.Extensions
{
	public static class StringExtensions
	{
		public static string FirstCharToUpper(this string input)
		{
			switch (input)
			{
				case null: return null;
				case "": return input;
				default:
					return input.Length == 1
						? input.ToUpper()
						: $"{char.ToUpper(input[0])}{input.Substring(1)}";
			}
		}

		public static string ReplaceLastOccurrence(this string source, string find, string replace)
		{
			if (string.IsNullOrEmpty(find))
				return source;

			// The single-string LastIndexOf overload compares using the current culture, not
			// ordinally.
			int place = source.LastIndexOf(find);

			if (place == -1)
				return source;

			// Example: "a-b-c" with find "-" and replace "+" gives "a-b+c".
			return source.Remove(place, find.Length).Insert(place, replace);
		}

		public static int? ToNullableInt(this string input)
		{
			// Returns null for null, empty or non-numeric input, and for numbers outside the int
			// range.
			if (!int.TryParse(input, out var parsed))
			{
				return null;
			}

			return parsed;
		}

		public static string EscapeDataString(this string input)
		{
			// Null becomes empty because Uri.EscapeDataString throws on null, so null input yields
			// an empty string.
			if (input == null) input = string.Empty;
			return Uri.EscapeDataString(input);
		}

		public static string FormatAsPostcode(this string input)
		{
			if (input == null) return input;
			// Only exactly six characters are reformatted, e.g. "1234ab" becomes "1234 AB"; any
			// other length, including an already spaced form, is returned unchanged.
			if (input.Length == 6) return input.Substring(0, 4) + " " + input.Substring(4, 2).ToUpperInvariant();
			else return input;
		}

		public static bool IsEmptyHtml(this string input)
		{
			// Removes anything between angle brackets lazily, so "<p> </p>" counts as empty while
			// "<p>x</p>" does not; the input must be non-null for Regex.Replace.
			var plainText = Regex.Replace(input, "<.*?>", string.Empty);
			return string.IsNullOrWhiteSpace(plainText);
		}

		/// <summary>
		/// Used to remove newline, tab and carriage returns
		/// A WebView displaying HTML will show the resulting spaces and not the text around it
		/// </summary>
		public static string CleanupHtml(this string input)
		{
			if (string.IsNullOrEmpty(input))
				return string.Empty;
			return Regex.Replace(input, @"\t|\n|\r", "");
		}
	}
}
