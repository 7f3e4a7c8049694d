// Stand-in for the game server that receives the play log: HTTP on 127.0.0.1, takes
// POST /runandback/REQ_LogInsert, appends the received fields (one JSON line) to a log file
// and answers {"resultCode":0}; a body that is not a JSON object answers {"resultCode":1}.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// Usage: GameServer [port] [logFile]; env GAMESERVER_PORT and GAMESERVER_LOG
    /// (defaults 10002 and ./gameserver.log).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] inArgs)
        {
            string port = inArgs.Length > 0 ? inArgs[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            string logPath = inArgs.Length > 1 ? inArgs[1] : Environment.GetEnvironmentVariable("GAMESERVER_LOG");
            if (string.IsNullOrEmpty(port)) port = "10002";
            if (string.IsNullOrEmpty(logPath)) logPath = "gameserver.log";
            logPath = Path.GetFullPath(logPath);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("GameServer stand-in on http://127.0.0.1:" + port + "/, log: " + logPath);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context, logPath);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext inContext, string inLogPath)
        {
            HttpListenerRequest request = inContext.Request;
            HttpListenerResponse response = inContext.Response;
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/runandback/REQ_LogInsert")
            {
                Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " -> 404");
                response.StatusCode = 404;
                return;
            }

            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            int resultCode = 1;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(body))
                {
                    if (doc.RootElement.ValueKind == JsonValueKind.Object)
                    {
                        string line = JsonSerializer.Serialize(doc.RootElement);
                        File.AppendAllText(inLogPath, line + "\n");
                        Console.WriteLine("REQ_LogInsert " + line);
                        resultCode = 0;
                    }
                }
            }
            catch (JsonException)
            {
            }

            if (resultCode != 0) Console.WriteLine("REQ_LogInsert: body is not a JSON object");
            byte[] answer = Encoding.UTF8.GetBytes("{\"resultCode\":" + resultCode + "}");
            response.ContentType = "application/json";
            response.ContentLength64 = answer.Length;
            response.OutputStream.Write(answer, 0, answer.Length);
        }
    }
}
