// Stand-in for the outside servers the program talks to (SMS gateway, push notifications, mail server,
// Vymo, SAP, DigiSense, e-invoice, ...), which can't be reached from this machine. It listens on
// 127.0.0.1 only: HTTP on CDMS_STUBS_PORT (default 8050), the first path segment naming the server
// (/sms/..., /push/...), and SMTP on CDMS_SMTP_PORT (default 2525). Every request is recorded as a file
// under CDMS_STUBS_DIR (default /tmp/cdms-outside)/<server>/, mail as .eml under mail/; each server's
// answers are worked out in its own file from what it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace OutsideServices
{
    /// <summary>One outside server: answers a request sent to /Name/...</summary>
    public interface IStandIn
    {
        string Name { get; }
        /// <summary>The answer's body (status 200), from the path after /Name/, the query and the body sent.</summary>
        string Answer(string path, System.Collections.Specialized.NameValueCollection query, string body);
    }

    public static class Program
    {
        static string folder;
        static int sequence;
        [ThreadStatic] static string currentToken;

        /// <summary>The bearer token of the request being answered on this thread, if any.</summary>
        public static string CurrentToken { get { return currentToken; } }

        public static void Main()
        {
            folder = Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside";
            int port = int.Parse(Environment.GetEnvironmentVariable("CDMS_STUBS_PORT") ?? "8050");
            int smtpPort = int.Parse(Environment.GetEnvironmentVariable("CDMS_SMTP_PORT") ?? "2525");
            var servers = typeof(Program).Assembly.GetTypes()
                .Where(t => typeof(IStandIn).IsAssignableFrom(t) && !t.IsInterface)
                .Select(t => (IStandIn)Activator.CreateInstance(t))
                .ToDictionary(s => s.Name, StringComparer.OrdinalIgnoreCase);

            new Thread(() => Smtp(smtpPort)) { IsBackground = true }.Start();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("outside-services stand-in on http://127.0.0.1:" + port + "/ and smtp 127.0.0.1:" + smtpPort + ", records in " + folder);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { Serve(context, servers); }
                    catch (Exception ex) { Console.WriteLine(Describe(context) + ": " + ex.Message); }
                });
            }
        }

        static string Describe(HttpListenerContext context)
        {
            return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
        }

        static void Serve(HttpListenerContext context, Dictionary<string, IStandIn> servers)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string[] segments = request.Url.AbsolutePath.Trim('/').Split(new[] { '/' }, 2);
            string name = segments[0];
            Record(name, ".json", JsonConvert.SerializeObject(new
            {
                method = request.HttpMethod,
                path = request.Url.AbsolutePath,
                query = request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => request.QueryString[k]),
                headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k]),
                body
            }, Formatting.Indented));

            string authorization = request.Headers["Authorization"];
            currentToken = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
            int status = 200;
            string answer;
            IStandIn server;
            if (!servers.TryGetValue(name, out server))
            {
                status = 404;
                answer = "no stand-in for /" + name;
            }
            else
            {
                try { answer = server.Answer(segments.Length > 1 ? segments[1] : "", request.QueryString, body); }
                catch (UnauthorizedAccessException ex) { status = 401; answer = ex.Message; }
                catch (Exception ex) { status = 500; answer = ex.Message; }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = answer != null && answer.StartsWith("{") || answer != null && answer.StartsWith("[") ? "application/json" : "text/plain";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>Writes one record file under the server's folder; returns its path.</summary>
        public static string Record(string server, string extension, string content)
        {
            string dir = Path.Combine(folder, server);
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Interlocked.Increment(ref sequence) + extension);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>A plain SMTP server: takes each mail and keeps it as an .eml file under mail/.</summary>
        static void Smtp(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => SmtpSession(client));
            }
        }

        static void SmtpSession(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 127.0.0.1 stand-in SMTP");
                var envelope = new StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (command == "EHLO" || command == "HELO") writer.WriteLine("250 127.0.0.1");
                    else if (command == "MAIL" || command == "RCPT") { envelope.AppendLine("X-Envelope: " + line); writer.WriteLine("250 OK"); }
                    else if (command == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var data = new StringBuilder(envelope.ToString());
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                        Record("mail", ".eml", data.ToString());
                        envelope.Clear();
                        writer.WriteLine("250 OK queued");
                    }
                    else if (command == "QUIT") { writer.WriteLine("221 Bye"); return; }
                    else writer.WriteLine("250 OK");
                }
            }
        }
    }
}
