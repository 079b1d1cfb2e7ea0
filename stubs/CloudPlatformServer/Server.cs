// Stand-in for the cloud experiment-records server that CloudPlatform (src/CloudPlatform.cs) posts to.
//
// An ASP.NET Core minimal-API app. Replies (always HTTP 200 with a JSON body, as CloudPlatform reads downloadHandler.text):
//   /start  -> {"code":0,"recordid":"1"}
//   /step   -> {"code":0,"recordid":"1","steps":[{"stepnum":"1","stepscore":"10","stepdesc":"...","totalScore":"10","mode":"3","type":"study"}]}
//   /step with an unknown or missing recordid -> {"code":404,"msg":"record not found"}
//   a body that is not a JSON object -> {"code":400,"msg":"bad json"}
//   any other path -> {"code":404,"msg":"unknown path"}
// Parameters come from the URL-encoded query string and/or a JSON object body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CloudPlatformServer
{
    /// <summary>
    /// The in-memory records server on 127.0.0.1; Start(port) runs it, Dispose() ends it.
    /// </summary>
    public sealed class Server : IDisposable
    {
        static readonly string[] stepKeys = { "stepnum", "stepscore", "stepdesc", "totalScore", "mode", "type" };

        WebApplication app;
        readonly Dictionary<string, List<Dictionary<string, string>>> records = new Dictionary<string, List<Dictionary<string, string>>>();
        int lastRecordId;

        /// <summary>
        /// "http://127.0.0.1:PORT/"; the urls are Url + "start" and Url + "step".
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Starts a server on 127.0.0.1:port; port 0 picks a free port (read it from Url).
        /// </summary>
        public static Server Start(int port)
        {
            Server server = new Server();
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping);
            server.app = builder.Build();
            server.app.MapPost("/start", (HttpRequest request) => server.Answer(request, server.OpenRecord));
            server.app.MapPost("/step", (HttpRequest request) => server.Answer(request, server.AddStep));
            server.app.MapFallback(() => Reply(404, "unknown path"));
            server.app.StartAsync().Wait();
            server.Url = server.app.Urls.First() + "/";
            return server;
        }

        /// <summary>
        /// Ends on Ctrl+C or when the host stops.
        /// </summary>
        public Task WaitForShutdown()
        {
            return app.WaitForShutdownAsync();
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
            app.DisposeAsync().AsTask().Wait();
        }

        /// <summary>
        /// Reads the JSON object body, then the raw query string ('+' stays as it is), and hands the parameters to the path's handler.
        /// </summary>
        async Task<Dictionary<string, object>> Answer(HttpRequest request, Func<Dictionary<string, string>, Dictionary<string, object>> handler)
        {
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            try
            {
                Dictionary<string, JsonElement> json = body.Trim().Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body) : new Dictionary<string, JsonElement>();
                foreach (KeyValuePair<string, JsonElement> pair in json ?? throw new JsonException())
                {
                    parameters[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString() : pair.Value.GetRawText();
                }
            }
            catch (JsonException)
            {
                return Reply(400, "bad json");
            }
            foreach (string pair in request.QueryString.ToString().TrimStart('?').Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    parameters[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
            }
            lock (records)
            {
                return handler(parameters);
            }
        }

        Dictionary<string, object> OpenRecord(Dictionary<string, string> parameters)
        {
            lastRecordId++;
            string recordId = lastRecordId.ToString();
            records[recordId] = new List<Dictionary<string, string>>();
            return new Dictionary<string, object> { { "code", 0 }, { "recordid", recordId } };
        }

        Dictionary<string, object> AddStep(Dictionary<string, string> parameters)
        {
            string recordId;
            List<Dictionary<string, string>> steps;
            if (!parameters.TryGetValue("recordid", out recordId) || !records.TryGetValue(recordId, out steps))
            {
                return Reply(404, "record not found");
            }
            Dictionary<string, string> step = new Dictionary<string, string>();
            foreach (string key in stepKeys)
            {
                string value;
                step[key] = parameters.TryGetValue(key, out value) ? value : "";
            }
            steps.Add(step);
            return new Dictionary<string, object> { { "code", 0 }, { "recordid", recordId }, { "steps", steps } };
        }

        static Dictionary<string, object> Reply(int code, string message)
        {
            return new Dictionary<string, object> { { "code", code }, { "msg", message } };
        }
    }
}
