// Stand-in for the cloud experiment-records server that CloudPlatform (src/Assets/HotFixScripts/Logger/CloudPlatform.cs) posts to.
//
// A plain TcpListener (HttpListener would refuse a body-less POST without Content-Length).
// Replies (always HTTP 200 with a JSON body, as CloudPlatform reads downloadHandler.text):
//   /start  -> {"code":0,"recordid":"1"}
//   /step   -> {"code":0,"recordid":"1","steps":[{"stepnum":"1","stepscore":"10","stepdesc":"...","totalScore":"10","mode":"3","type":"study"}]}
//   /step with an unknown or missing recordid -> {"code":404,"msg":"record not found"}
//   a body that is not a JSON object -> {"code":400,"msg":"bad json"}
//   any other path -> {"code":404,"msg":"unknown path"}
// Parameters come from the query string (raw, as CloudPlatform does not URL-encode them) and/or a JSON object body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace CloudPlatformServer
{
    /// <summary>
    /// The in-memory records server on 127.0.0.1; Start(port) runs it, Stop()/Dispose() ends it.
    /// </summary>
    public sealed class Server : IDisposable
    {
        static readonly string[] stepKeys = { "stepnum", "stepscore", "stepdesc", "totalScore", "mode", "type" };
        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        TcpListener listener;
        readonly Dictionary<string, List<Dictionary<string, string>>> records = new Dictionary<string, List<Dictionary<string, string>>>();
        int lastRecordId;

        /// <summary>
        /// The port it listens on.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// "http://127.0.0.1:PORT/"; the urls are Url + "start" and Url + "step".
        /// </summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>
        /// Starts a server on 127.0.0.1:port; port 0 picks a free port (read it from Port).
        /// </summary>
        public static Server Start(int port)
        {
            Server server = new Server();
            server.listener = new TcpListener(IPAddress.Loopback, port);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            listener.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        /// <summary>
        /// Reads one request (request line, headers, Content-Length body), answers it and closes the connection.
        /// </summary>
        void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    MemoryStream received = new MemoryStream();
                    byte[] buffer = new byte[8192];
                    int headEnd = -1;
                    while (headEnd < 0)
                    {
                        int count = stream.Read(buffer, 0, buffer.Length);
                        if (count == 0)
                        {
                            return;
                        }
                        received.Write(buffer, 0, count);
                        headEnd = IndexOfBlankLine(received.GetBuffer(), (int)received.Length);
                    }
                    byte[] data = received.ToArray();
                    string[] lines = Encoding.UTF8.GetString(data, 0, headEnd).Split("\r\n");
                    int contentLength = 0;
                    foreach (string line in lines)
                    {
                        int colon = line.IndexOf(':');
                        if (colon < 0)
                        {
                            continue;
                        }
                        string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                        string value = line.Substring(colon + 1).Trim();
                        if (name == "content-length")
                        {
                            contentLength = int.Parse(value);
                        }
                        else if (name == "expect" && value.ToLowerInvariant() == "100-continue")
                        {
                            byte[] goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                            stream.Write(goOn, 0, goOn.Length);
                        }
                    }
                    MemoryStream body = new MemoryStream();
                    body.Write(data, headEnd + 4, data.Length - headEnd - 4);
                    while (body.Length < contentLength)
                    {
                        int count = stream.Read(buffer, 0, buffer.Length);
                        if (count == 0)
                        {
                            break;
                        }
                        body.Write(buffer, 0, count);
                    }
                    string target = RequestTarget(lines[0]);
                    string reply = Handle(target, Encoding.UTF8.GetString(body.ToArray()));
                    byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json;charset=utf-8\r\nContent-Length: " + replyBytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(replyBytes, 0, replyBytes.Length);
                }
                catch (Exception)
                {
                }
            }
        }

        static int IndexOfBlankLine(byte[] data, int length)
        {
            for (int i = 0; i + 3 < length; i++)
            {
                if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// "POST /step?stepdesc=a b HTTP/1.1" -> "/step?stepdesc=a b" (the target may hold raw spaces); an absolute url keeps only its path and query.
        /// </summary>
        static string RequestTarget(string requestLine)
        {
            int first = requestLine.IndexOf(' ');
            int last = requestLine.LastIndexOf(" HTTP/");
            string target = last > first ? requestLine.Substring(first + 1, last - first - 1) : requestLine.Substring(first + 1);
            int scheme = target.IndexOf("://");
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            return target;
        }

        string Handle(string target, string body)
        {
            int question = target.IndexOf('?');
            string path = (question >= 0 ? target.Substring(0, question) : target).TrimEnd('/');
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (body.Trim().Length > 0 && !ReadJson(body, parameters))
            {
                return Json(new Dictionary<string, object> { { "code", 400 }, { "msg", "bad json" } });
            }
            if (question >= 0)
            {
                ReadQuery(target.Substring(question + 1), parameters);
            }
            lock (records)
            {
                if (path == "/start")
                {
                    lastRecordId++;
                    string recordId = lastRecordId.ToString();
                    records[recordId] = new List<Dictionary<string, string>>();
                    return Json(new Dictionary<string, object> { { "code", 0 }, { "recordid", recordId } });
                }
                if (path == "/step")
                {
                    string recordId;
                    List<Dictionary<string, string>> steps;
                    if (!parameters.TryGetValue("recordid", out recordId) || !records.TryGetValue(recordId, out steps))
                    {
                        return Json(new Dictionary<string, object> { { "code", 404 }, { "msg", "record not found" } });
                    }
                    Dictionary<string, string> step = new Dictionary<string, string>();
                    foreach (string key in stepKeys)
                    {
                        string value;
                        step[key] = parameters.TryGetValue(key, out value) ? value : "";
                    }
                    steps.Add(step);
                    return Json(new Dictionary<string, object> { { "code", 0 }, { "recordid", recordId }, { "steps", steps } });
                }
            }
            return Json(new Dictionary<string, object> { { "code", 404 }, { "msg", "unknown path" } });
        }

        /// <summary>
        /// Splits the raw query at & and =, unescaping %XX leniently; '+' stays as it is.
        /// </summary>
        static void ReadQuery(string query, Dictionary<string, string> parameters)
        {
            foreach (string pair in query.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    parameters[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
            }
        }

        static bool ReadJson(string body, Dictionary<string, string> parameters)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(body))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return false;
                    }
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        parameters[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
                    }
                }
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        static string Json(Dictionary<string, object> reply)
        {
            return JsonSerializer.Serialize(reply, jsonOptions);
        }
    }
}
