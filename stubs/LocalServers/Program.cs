// Stand-in for the program's outside hosts, run on this machine (127.0.0.1) in their place:
// - the update server: "getdate.php" answers the Unix seconds of the served update.zip, any other
//   file name is served from the folder given on the command line;
// - the activation server: "activation.php" always refuses (no key is ever accepted);
// - the crash-report receiver: a POST to "recv.php" is appended to crash-reports.log in the folder.
// Usage: mono LocalServers.exe <port> <folder>
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LocalServers
{
    public static class Program
    {
        // ActivationStatus.UnexistingActivationKey in 010 Commons.Activation.
        public const string Refusal = "<Response><Status>3</Status></Response>";

        public static void Main(string[] args)
        {
            var listener = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("Listening on " + string.Join(" ", listener.Prefixes));
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static HttpListener Start(int port, string folder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, Tuple.Create(listener, Path.GetFullPath(folder)));
            return listener;
        }

        private static void OnRequest(IAsyncResult ar)
        {
            var state = (Tuple<HttpListener, string>) ar.AsyncState;
            HttpListenerContext context;
            try { context = state.Item1.EndGetContext(ar); }
            catch (Exception) { return; }
            state.Item1.BeginGetContext(OnRequest, state);
            try { Answer(context, state.Item2); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
            finally { context.Response.Close(); }
        }

        private static void Answer(HttpListenerContext context, string folder)
        {
            string name = Path.GetFileName(context.Request.Url.AbsolutePath);
            string zip = Path.Combine(folder, "update.zip");
            if (name == "activation.php")
                Write(context, Encoding.UTF8.GetBytes(Refusal), "text/xml");
            else if (name == "getdate.php")
            {
                long seconds = File.Exists(zip)
                    ? (long) (File.GetLastWriteTimeUtc(zip) - new DateTime(1970, 1, 1)).TotalSeconds : 0;
                Write(context, Encoding.ASCII.GetBytes(seconds.ToString()), "text/plain");
            }
            else if (name == "recv.php" && context.Request.HttpMethod == "POST")
            {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                File.AppendAllText(Path.Combine(folder, "crash-reports.log"), DateTime.Now.ToString("s") + " " + body + Environment.NewLine);
                Write(context, Encoding.ASCII.GetBytes("OK"), "text/plain");
            }
            else if (name.Length > 0 && File.Exists(Path.Combine(folder, name)))
                Write(context, File.ReadAllBytes(Path.Combine(folder, name)), "application/octet-stream");
            else
                context.Response.StatusCode = 404;
        }

        private static void Write(HttpListenerContext context, byte[] data, string type)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
