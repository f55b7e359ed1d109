// Stand-in for Zoom's cloud: the REST API v2 paths the plug-in calls, the event websocket and the
// OAuth token endpoint, on 127.0.0.1, serving the JSON data file it is given. Each event POSTed
// to /events goes to every open socket.
// Start: dotnet run --project stubs/ZoomCloud -- "$PWD/stubs/ZoomCloud/sample-data.json" [URL]
// (dotnet run works in the project folder, so give the data file an absolute path.)
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

var url = args.Length > 1 ? args[1] : "http://127.0.0.1:5157";
var app = ZoomCloud.CloudServer.Create(JsonNode.Parse(File.ReadAllText(args[0])).AsObject(), url);
Console.WriteLine("ZoomCloud listening on " + url);
app.Run();

namespace ZoomCloud
{
    public static class CloudServer
    {
        /// <summary>
        /// The data: users (with "settings", and "phone" for Zoom Phone users, holding the phone
        /// user's own "settings" and "call_logs"), "oauth" (client_id, client_secret,
        /// redirect_uri, scope), "codes" (authorization code to user id) and "tokens" (issued
        /// pairs with their user_id).
        /// </summary>
        public static WebApplication Create(JsonObject data, string url)
        {
            var users = data["users"].AsArray();
            var tokens = data["tokens"].AsArray();
            var oauth = data["oauth"];
            var sockets = new List<WebSocket>();
            var sending = new SemaphoreSlim(1);

            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.UseWebSockets();

            string S(JsonNode node, string key) => (string)node?[key];

            JsonNode TokenUser(HttpContext ctx)
            {
                lock (data)
                {
                    var token = tokens.FirstOrDefault(t => "Bearer " + S(t, "access_token") == ctx.Request.Headers.Authorization);
                    return users.FirstOrDefault(u => token != null && S(u, "id") == S(token, "user_id"));
                }
            }

            JsonNode Find(HttpContext ctx, string id)
                => id == "me" ? TokenUser(ctx) : users.FirstOrDefault(u => S(u, "id") == id || S(u, "email") == id);

            JsonNode Without(JsonNode node, params string[] keys)
            {
                var copy = node?.DeepClone();
                foreach (var key in keys) copy?.AsObject().Remove(key);
                return copy;
            }

            IResult Serve(JsonNode node) => node == null
                ? Results.NotFound(new { code = 1001, message = "Not found." })
                : Results.Text(node.ToJsonString(), "application/json");

            var api = app.MapGroup("/v2").AddEndpointFilter(async (ctx, next)
                => TokenUser(ctx.HttpContext) == null ? Results.Unauthorized() : await next(ctx));
            // This stub returns every user in one answer and ignores query parameters, unlike
            // Zoom, which pages this list (page_size, next_page_token).
            api.MapGet("/users", () => Serve(new JsonObject
            {
                ["users"] = new JsonArray(users.Select(u => Without(u, "settings", "phone")).ToArray()),
                ["total_records"] = users.Count
            }));
            api.MapGet("/users/{id}", (HttpContext ctx, string id) => Serve(Without(Find(ctx, id), "settings", "phone")));
            api.MapGet("/users/{id}/settings", (HttpContext ctx, string id) => Serve(Find(ctx, id)?["settings"]));
            api.MapGet("/phone/users", () => Serve(new JsonObject
            {
                ["users"] = new JsonArray(users.Where(u => u["phone"] != null).Select(u => Without(u["phone"], "settings", "call_logs")).ToArray())
            }));
            api.MapGet("/phone/users/{id}", (HttpContext ctx, string id) => Serve(Without(Find(ctx, id)?["phone"], "settings", "call_logs")));
            api.MapGet("/phone/users/{id}/settings", (HttpContext ctx, string id) => Serve(Find(ctx, id)?["phone"]?["settings"]));
            api.MapGet("/phone/users/{id}/call_logs", (HttpContext ctx, string id) =>
            {
                var phone = Find(ctx, id)?["phone"];
                return Serve(phone == null ? null : new JsonObject { ["call_logs"] = phone["call_logs"].DeepClone() });
            });

            app.Map("/ws", async ctx =>
            {
                if (!ctx.WebSockets.IsWebSocketRequest || TokenUser(ctx) == null)
                {
                    ctx.Response.StatusCode = ctx.WebSockets.IsWebSocketRequest ? 401 : 400;
                    return;
                }
                using var socket = await ctx.WebSockets.AcceptWebSocketAsync();
                lock (sockets) sockets.Add(socket);
                try
                {
                    var buffer = new byte[4096];
                    while ((await socket.ReceiveAsync(buffer, app.Lifetime.ApplicationStopping)).MessageType != WebSocketMessageType.Close)
                    {
                    }
                }
                catch (Exception)
                {
                    // The peer went away or the server is stopping.
                }
                finally
                {
                    lock (sockets) sockets.Remove(socket);
                }
                if (socket.State == WebSocketState.CloseReceived)
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, default);
            });

            // Answers how many open sockets the event went to.
            app.MapPost("/events", async (HttpContext ctx) =>
            {
                var message = Encoding.UTF8.GetBytes(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
                WebSocket[] open;
                lock (sockets) open = sockets.ToArray();
                await sending.WaitAsync();
                try
                {
                    foreach (var socket in open)
                        await socket.SendAsync(message, WebSocketMessageType.Text, true, default);
                }
                finally
                {
                    sending.Release();
                }
                return open.Length.ToString();
            });

            app.MapPost("/oauth/token", async (HttpContext ctx) =>
            {
                IResult Refuse(int status, string error, string reason) => Results.Json(new { reason, error }, statusCode: status);

                var basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(S(oauth, "client_id") + ":" + S(oauth, "client_secret")));
                if (ctx.Request.Headers.Authorization != basic) return Refuse(401, "invalid_client", "Invalid client_id or client_secret");
                var form = await ctx.Request.ReadFormAsync();
                var issued = new JsonObject
                {
                    ["access_token"] = Guid.NewGuid().ToString("N"),
                    ["refresh_token"] = Guid.NewGuid().ToString("N")
                };
                lock (data)
                {
                    switch ((string)form["grant_type"])
                    {
                        case "authorization_code":
                            if (form["redirect_uri"] != S(oauth, "redirect_uri")) return Refuse(400, "invalid_request", "Redirect URI mismatch.");
                            issued["user_id"] = S(data["codes"], form["code"]);
                            if (issued["user_id"] == null) return Refuse(400, "invalid_grant", "Invalid authorization code " + form["code"]);
                            break;
                        case "refresh_token":
                            var old = tokens.FirstOrDefault(t => S(t, "refresh_token") == form["refresh_token"]);
                            if (old == null) return Refuse(400, "invalid_grant", "Invalid refresh token.");
                            tokens.Remove(old);
                            issued["user_id"] = S(old, "user_id");
                            break;
                        default:
                            return Refuse(400, "unsupported_grant_type", "Unsupported grant type.");
                    }
                    tokens.Add(issued);
                }
                // The answer always says expires_in 3599, like Zoom's one-hour tokens, but nothing
                // in this stub checks an expiry.
                return Results.Json(new
                {
                    access_token = S(issued, "access_token"),
                    token_type = "bearer",
                    refresh_token = S(issued, "refresh_token"),
                    expires_in = 3599,
                    scope = S(oauth, "scope")
                });
            });
            return app;
        }
    }
}
