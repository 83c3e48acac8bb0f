// Stands in for the app's REST server: shared helpers for paging, sorting, searching, validation and PDFs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.Backend
{
    public static class Paging
    {
        public const int DefaultPageSize = 71;

        /// <summary>
        /// Pages are 1-based (page &lt; 1 reads as 1, pageSize &lt; 1 as 71); with startPage the pages
        /// startPage..page come back together. A page past the end answers errorType with "Offset".
        /// </summary>
        public static TResponse Page<TResponse, TItem>(IListRequestDto request, IEnumerable<TItem> rows, string errorType = "Validation")
            where TResponse : IPagedResponse<TItem>, new()
        {
            var size = request == null || request.PageSize < 1 ? DefaultPageSize : request.PageSize;
            var page = Math.Max(1, request?.Page ?? 1);
            var start = Math.Min(Math.Max(1, request?.StartPage ?? page), page);
            var list = rows.ToList();
            if (page > 1 && (page - 1) * size >= list.Count)
            {
                throw ApiError.Bad(errorType, "Offset", "De gevraagde pagina bestaat niet (meer).");
            }

            var response = new TResponse
            {
                CurrentPage = page,
                PageSize = size,
                HasMoreRows = list.Count > page * size,
                Items = list.Skip((start - 1) * size).Take((page - start + 1) * size).ToList()
            };
            typeof(TResponse).GetProperty("CurrentStartPage")?.SetValue(response, start);
            return response;
        }

        public static IOrderedEnumerable<T> Sort<T, TKey>(this IEnumerable<T> rows, Func<T, TKey> key, ListSortDirection direction) =>
            direction == ListSortDirection.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key);

        /// <summary>A case-insensitive contains match of the term on any of the values; an empty term matches all.</summary>
        public static bool Matches(string term, params string[] values) =>
            string.IsNullOrWhiteSpace(term) || values.Any(v => v?.Contains(term.Trim(), StringComparison.OrdinalIgnoreCase) == true);

        /// <summary>Orders codes and numbers numerically where they are numbers, else by text.</summary>
        public static string NumberKey(string value) => value != null && long.TryParse(value, out var n) ? n.ToString("D20") : value ?? string.Empty;

        /// <summary>The next number of a series: one past the highest numeric value, else the first of this year.</summary>
        public static string Next(IEnumerable<string> used, string first)
        {
            var max = used.Select(u => long.TryParse(u, out var n) ? n : 0).DefaultIfEmpty(0).Max();
            return max > 0 ? (max + 1).ToString(CultureInfo.InvariantCulture) : first;
        }

        public static int FindIndex<T>(this IList<T> list, Predicate<T> match)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        public static double Round(double value) => Math.Round(value, 2, MidpointRounding.AwayFromZero) + 0.0;
    }

    /// <summary>Validation of posted values; the first failure answers errorType with the PascalCase property name.</summary>
    public sealed class Check
    {
        private readonly string _errorType;

        public Check(string errorType) => _errorType = errorType;

        public Check That(bool valid, string property, string message)
        {
            if (!valid)
            {
                throw ApiError.Bad(_errorType, property, message);
            }

            return this;
        }

        public Check Required(string value, string property, string label) => That(!string.IsNullOrWhiteSpace(value), property, $"{label} is verplicht.");

        public Check Required(int? value, string property, string label) => That(value > 0, property, $"{label} is verplicht.");

        public Check MaxLength(string value, int length, string property, string label) =>
            That(value == null || value.Length <= length, property, $"{label} mag maximaal {length} tekens bevatten.");

        public Check Iban(string value, string property = "Iban") =>
            That(string.IsNullOrWhiteSpace(value) || Rules.IsIban(value), property, "Het IBAN-nummer is ongeldig.");

        public Check BtwNummer(string value, string property = "BtwNummer") =>
            That(string.IsNullOrWhiteSpace(value) || Rules.IsBtwNummer(value), property, "Het btw-nummer is ongeldig.");

        public Check Email(string value, string property, string label) =>
            That(string.IsNullOrWhiteSpace(value) || Rules.IsEmail(value), property, $"{label} is geen geldig e-mailadres.");
    }

    public static class Rules
    {
        public static string Compact(string value) => Regex.Replace(value ?? string.Empty, @"[\s.\-]", string.Empty).ToUpperInvariant();

        /// <summary>ISO 13616: two letters, two check digits, the account; the mod-97 of the rearranged digits is 1.</summary>
        public static bool IsIban(string value)
        {
            var iban = Compact(value);
            if (!Regex.IsMatch(iban, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$") || (iban.StartsWith("NL") && iban.Length != 18))
            {
                return false;
            }

            return Mod97(iban.Substring(4) + iban.Substring(0, 4)) == 1;
        }

        /// <summary>Dutch numbers (NL + 9 digits + B + 2 digits) pass the 11-test or the mod-97 test; others only the format.</summary>
        public static bool IsBtwNummer(string value)
        {
            var nummer = Compact(value);
            if (!nummer.StartsWith("NL"))
            {
                return Regex.IsMatch(nummer, "^[A-Z]{2}[0-9A-Z]{2,13}$");
            }

            if (!Regex.IsMatch(nummer, "^NL[0-9]{9}B[0-9]{2}$"))
            {
                return false;
            }

            var digits = nummer.Substring(2, 9).Select(c => c - '0').ToArray();
            var sum = Enumerable.Range(0, 8).Sum(i => digits[i] * (9 - i)) - digits[8];
            return sum % 11 == 0 || Mod97(nummer) == 1;
        }

        public static bool IsEmail(string value) => Regex.IsMatch(value.Trim(), @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");

        private static int Mod97(string text)
        {
            var digits = new StringBuilder();
            foreach (var c in text)
            {
                digits.Append(char.IsLetter(c) ? (c - 'A' + 10).ToString(CultureInfo.InvariantCulture) : c.ToString());
            }

            return (int)(BigInteger.Parse(digits.ToString(), CultureInfo.InvariantCulture) % 97);
        }
    }

    /// <summary>A plain one-or-more page PDF of text lines (Helvetica), enough for an invoice or a quote.</summary>
    public static class Pdf
    {
        public static FileBody Render(IEnumerable<string> lines)
        {
            const int perPage = 60;
            var all = lines.ToList();
            var pages = Enumerable.Range(0, Math.Max(1, (all.Count + perPage - 1) / perPage)).Select(p => all.Skip(p * perPage).Take(perPage).ToList()).ToList();
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 50 800 Td 13 TL\n");
                foreach (var line in page)
                {
                    content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                }

                content.Append("ET");
                objects.Add($"<< /Length {Latin1(content.ToString()).Length} >>\nstream\n{content}\nendstream");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
                kids.Add($"{objects.Count} 0 R");
            }

            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin1(pdf.ToString()).Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = Latin1(pdf.ToString()).Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return new FileBody(Latin1(pdf.ToString()), "application/pdf");
        }

        public static string Money(double? value) => "EUR " + (value ?? 0).ToString("N2", CultureInfo.GetCultureInfo("nl-NL"));

        private static byte[] Latin1(string text) => Encoding.Latin1.GetBytes(text);
    }
}
