// Stand-in for the NuGet package Select.HtmlToPdf (not served here): a plain renderer. It turns the
// page's text (tags dropped, entities decoded) into a valid PDF of A4 pages set in Helvetica.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SelectPdf
{
    public class HtmlToPdf
    {
        public PdfDocument ConvertHtmlString(string htmlString)
        {
            string html = htmlString ?? "";
            // Unlike the library, which lays out the HTML and its styles, only the text is kept:
            // script, style and head content is dropped, and lines break only at br and at closing
            // p, div, tr, heading, li and table tags.
            html = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<\s*(br|/p|/div|/tr|/h\d|/li|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<\s*/t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<[^>]*>", " ");
            string text = WebUtility.HtmlDecode(html);
            var lines = new List<string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = Regex.Replace(raw, @"[ \t\r\f\v\u00a0]+", " ").Trim();
                if (line.Length == 0)
                    continue;
                while (line.Length > PdfDocument.CharsPerLine)
                {
                    int cut = line.LastIndexOf(' ', PdfDocument.CharsPerLine);
                    if (cut <= 0)
                        cut = PdfDocument.CharsPerLine;
                    lines.Add(line.Substring(0, cut).TrimEnd());
                    line = line.Substring(cut).TrimStart();
                }
                lines.Add(line);
            }
            return new PdfDocument(lines);
        }
    }

    public class PdfDocument
    {
        internal const int CharsPerLine = 95;
        private const int LinesPerPage = 60;
        private readonly List<string> lines;

        internal PdfDocument(List<string> lines)
        {
            this.lines = lines;
        }

        public void Save(Stream stream)
        {
            var pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            var objects = new List<string>();
            // 1: catalog, 2: pages, 3: font, then a page and its content per page.
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
                foreach (string line in pages[i])
                    content.Append("(").Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }

            var output = new MemoryStream();
            Action<string> write = s => { byte[] b = latin1.GetBytes(s); output.Write(b, 0, b.Length); };
            write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = output.Position;
            write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                write(offset.ToString("D10") + " 00000 n \n");
            write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            output.WriteTo(stream);
        }

        /// <summary>
        /// Does nothing here, while the library's Close releases the document.
        /// </summary>
        public void Close()
        {
        }

        private static string Escape(string line)
        {
            var sb = new StringBuilder();
            foreach (char c in line)
            {
                // Characters outside Latin-1 print as '?', so text the library would render in
                // other scripts is lost here.
                if (c == '\\' || c == '(' || c == ')')
                    sb.Append('\\').Append(c);
                else if (c < 32 || c > 255)
                    sb.Append('?');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
