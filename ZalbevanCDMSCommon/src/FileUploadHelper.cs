using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using log4net;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// Saves posted files and PDFs made from HTML under the program folder. Folders are virtual
    /// paths ("~/Content/...", as Common's save paths are) and are created when missing.
    /// </summary>
    public static class FileUploadHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileUploadHelper));

        /// <summary>The physical folder of a virtual ("~/x", "x") or physical path.</summary>
        public static string MapPath(string path)
        {
            path = path ?? string.Empty;
            if (!path.StartsWith("~") && Path.IsPathRooted(path))
                return path;
            string virtualPath = path.StartsWith("~") ? path : "~/" + path;
            if (HttpContext.Current != null)
                return HttpContext.Current.Server.MapPath(virtualPath);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
        }

        private static string FilePath(string savePath, string fileName)
        {
            string folder = MapPath(savePath);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        #region PDF

        private const string Token = @"\[[A-Za-z0-9_]+\]";

        // The tokens ("[name]") of the page templates (~/Templates/*.html). Builders sharing a template fill only
        // their own; the page's others are dropped before it becomes a PDF, other bracketed text (as in values) stays.
        private static readonly Lazy<HashSet<string>> templateTokens = new Lazy<HashSet<string>>(() => new HashSet<string>(
            Directory.GetFiles(MapPath("~/Templates"), "*.html").SelectMany(f => Regex.Matches(File.ReadAllText(f), Token).Cast<Match>().Select(m => m.Value))),
            LazyThreadSafetyMode.PublicationOnly);

        /// <summary>The PDF of an HTML page as bytes, the template tokens left unfilled dropped; null (and the reason in msg) when it fails.</summary>
        public static byte[] ConvertHtmlToPdfBytes(string html, ref string msg)
        {
            try
            {
                var converter = new SelectPdf.HtmlToPdf();
                html = Regex.Replace(html ?? string.Empty, Token, m => templateTokens.Value.Contains(m.Value) ? string.Empty : m.Value);
                SelectPdf.PdfDocument doc = converter.ConvertHtmlString(html);
                using (var ms = new MemoryStream())
                {
                    doc.Save(ms);
                    doc.Close();
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                log.Error("ConvertHtmlToPdfBytes", ex);
                msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Saves the PDF of an HTML page as savePath/pdfName and returns its URL, getPath + pdfName;
        /// an empty string when it fails.
        /// </summary>
        public static string SaveHTMLtoPDF(string html, string savePath, string pdfName, string getPath)
        {
            try
            {
                string msg = string.Empty;
                byte[] pdf = ConvertHtmlToPdfBytes(html, ref msg);
                if (pdf == null)
                    return string.Empty;
                File.WriteAllBytes(FilePath(savePath, pdfName), pdf);
                return getPath + pdfName;
            }
            catch (Exception ex)
            {
                log.Error("SaveHTMLtoPDF", ex);
                return string.Empty;
            }
        }

        public static string SaveHtmlToPdfNew(string html, string savePath, string pdfName, string getPath)
        {
            return SaveHTMLtoPDF(html, savePath, pdfName, getPath);
        }

        #endregion

        #region Uploads

        private static string CheckFile(HttpPostedFile file, string[] extensions, int sizeLimit, string sizeLimitText)
        {
            string ext = Path.GetExtension(file.FileName ?? string.Empty).ToLowerInvariant();
            if (extensions != null && extensions.Length > 0 && !extensions.Any(e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)))
                return "Only " + string.Join(", ", extensions) + " files are allowed";
            if (sizeLimit > 0 && file.ContentLength > sizeLimit)
                return "File size should not exceed " + sizeLimitText;
            return string.Empty;
        }

        /// <summary>Checks the first posted file: an empty string when it is fine, else the reason.</summary>
        public static string ValidateFile(HttpContext context, string[] extensions, int sizeLimit, string sizeLimitText)
        {
            if (context == null || context.Request.Files.Count == 0)
                return "Please select a file";
            return CheckFile(context.Request.Files[0], extensions, sizeLimit, sizeLimitText);
        }

        /// <summary>Checks every posted file (none is fine): an empty string when all are fine, else the first reason.</summary>
        public static string ValidateMultiFiles(HttpContext context, string[] extensions, int sizeLimit, string sizeLimitText)
        {
            if (context == null)
                return string.Empty;
            for (int i = 0; i < context.Request.Files.Count; i++)
            {
                string msg = CheckFile(context.Request.Files[i], extensions, sizeLimit, sizeLimitText);
                if (msg != string.Empty)
                    return msg;
            }
            return string.Empty;
        }

        /// <summary>Saves the posted file number index as savePath/fileName.</summary>
        public static void UploadFile(HttpContext context, string savePath, string fileName, int index = 0)
        {
            HttpPostedFile file = context.Request.Files[index];
            file.SaveAs(FilePath(savePath, fileName));
        }

        /// <summary>Saves the posted files from number startIndex on, one per name, under savePath.</summary>
        public static void UploadMultiFiles(HttpContext context, string savePath, IList<string> fileNames, int startIndex = 0)
        {
            if (fileNames == null) return;
            for (int i = 0; i < fileNames.Count && startIndex + i < context.Request.Files.Count; i++)
                context.Request.Files[startIndex + i].SaveAs(FilePath(savePath, fileNames[i]));
        }

        #endregion
    }
}
