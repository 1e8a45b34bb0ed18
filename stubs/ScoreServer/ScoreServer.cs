// Stand-in for the game's highscore server: listens on the Options resource's URI (a loopback
// address), keeps each player's ranked highscores in memory, and answers with the game's own data
// classes, checksums included. Run it with `dotnet run --project stubs/ScoreServer`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ZalroVel;
using ZalroVel.Data;

public sealed class ScoreServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, HighscoreData[]> players = new Dictionary<string, HighscoreData[]>();
    private readonly string appName;

    /// <summary>Starts listening on the Options' URI; requests naming another app are refused.</summary>
    public ScoreServer(string appName = null)
    {
        this.appName = appName ?? Options.APIOptions.AppName;
        listener.Prefixes.Add(new Uri(Options.APIOptions.APIURI).GetLeftPart(UriPartial.Authority) + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main()
    {
        using var server = new ScoreServer();
        Console.WriteLine("Score server on " + Options.APIOptions.APIURI + "; press Ctrl+C to stop.");
        Task.Delay(-1).Wait();
    }

    public void Dispose() => listener.Close();

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;

            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }

            var (status, body) = (400, string.Empty);

            try
            {
                (status, body) = Answer(context.Request);
            }
            catch (Exception e)
            {
                (status, body) = Error("request", e.Message);
            }

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";

            try
            {
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away before its answer was written.
                context.Response.Abort();
            }
        }
    }

    private (int, string) Answer(HttpListenerRequest request)
    {
        lock (players)
        {
            if (request.HttpMethod == "POST")
            {
                var json = new StreamReader(request.InputStream).ReadToEnd();
                var post = JsonUtility.FromJson<HighscorePostRequestData>(json);
                var postedID = (string)JObject.Parse(json)["highscores"]?["id"];

                if (post?.AppName != appName)
                    return Error("appName", "Unknown app name.");

                // Reading the entries checks the posted checksum; a wrong one is refused.
                var highscores = post.Highscores.Highscores;

                if (!string.Equals(postedID, post.Highscores.ID, StringComparison.OrdinalIgnoreCase))
                    return Error("checksum", "The highscores' checksum is wrong.");

                var userUUID = string.IsNullOrEmpty(post.UserUUID) ? Guid.NewGuid().ToString() : post.UserUUID.ToLower();
                players[userUUID] = highscores;

                return (200, JsonConvert.SerializeObject(new { userUUID }));
            }

            var query = request.QueryString;

            if (query["appName"] != appName)
                return Error("appName", "Unknown app name.");

            var entries = int.TryParse(query["entries"], out var count) ? count : 100;
            var baseRank = Math.Max(1, int.TryParse(query["baseRank"], out var rank) ? rank : 1);
            var list = query["userUUID"] != null
                ? players.GetValueOrDefault(query["userUUID"].ToLower(), new HighscoreData[0]).Take(entries)
                : players.Values.SelectMany(h => h).OrderBy(h => h).Skip(baseRank - 1).Take(entries);

            // The list's checksum covers its base rank, so the reply is made with it first.
            var reply = JsonUtility.FromJson<HighscoresData>("{baseRank:" + (query["userUUID"] != null ? 1 : baseRank) + "}");
            reply.Highscores = list.ToArray();

            return (200, JsonUtility.ToJson(reply));
        }
    }

    private static (int, string) Error(string errorID, string error)
    {
        return (400, JsonConvert.SerializeObject(new { errorID, error, httpResponseCode = 400 }));
    }
}
