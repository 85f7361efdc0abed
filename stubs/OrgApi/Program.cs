// Stand-in for the WeChat Work and DingTalk API servers (net10.0 console): serves the calls the program makes
// (access token; department list; users of a department, DingTalk's paged by cursor; sending a message) from the
// organisation in org.json beside it (or --org FILE): departments in a tree, users in them, the secrets it accepts.
// It checks the secrets and tokens it is given and answers an error for a wrong or expired one, and keeps every
// message it is sent. For tests: GET /_stub/messages, GET and PUT /_stub/org, POST /_stub/expire (ends every token).
using System.Text.Json.Nodes;

int port = 9100;
string orgFile = "org.json";
for (int i = 0; i + 1 < args.Length; i += 2)
    if (args[i] == "--port") port = int.Parse(args[i + 1]); else if (args[i] == "--org") orgFile = args[i + 1];

JsonObject org = JsonNode.Parse(File.ReadAllText(orgFile)).AsObject();
var tokens = new Dictionary<string, DateTime>();
var messages = new JsonArray();
object gate = new();

var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
builder.Logging.ClearProviders();
var app = builder.Build();

IResult Error(int code, string msg) => Results.Json(new JsonObject { ["errcode"] = code, ["errmsg"] = msg });
IResult Ok(string key, JsonNode value) => Results.Json(new JsonObject { ["errcode"] = 0, ["errmsg"] = "ok", [key] = value });
string S(JsonNode n) => n?.ToString() ?? "";
IEnumerable<JsonObject> Depts() => org["departments"].AsArray().Select(d => d.AsObject());
IEnumerable<JsonObject> Users(string dept) => org["users"].AsArray().Select(u => u.AsObject()).Where(u => S(u["department"]) == dept);
async Task<JsonObject> Body(HttpRequest r) => JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync())?.AsObject() ?? new JsonObject();

IResult NewToken(bool valid)
{
    if (!valid) return Error(40001, "invalid credential");
    string token = Guid.NewGuid().ToString("N");
    int expires = (int)org["expires_in"];
    lock (gate) tokens[token] = DateTime.Now.AddSeconds(expires);
    return Results.Json(new JsonObject { ["errcode"] = 0, ["errmsg"] = "ok", ["access_token"] = token, ["expires_in"] = expires });
}

// The error answer for the request's token, or null when it is valid.
IResult CheckToken(HttpRequest r)
{
    string token = r.Query["access_token"];
    lock (gate)
    {
        if (string.IsNullOrEmpty(token) || !tokens.TryGetValue(token, out var until)) return Error(40014, "invalid access_token");
        if (until <= DateTime.Now) return Error(42001, "access_token expired");
    }
    return null;
}

IResult Keep(string api, string to, JsonObject body, string key, JsonNode value)
{
    lock (gate) messages.Add(new JsonObject { ["api"] = api, ["to"] = to, ["body"] = body, ["time"] = DateTime.Now.ToString("s") });
    return Ok(key, value);
}

// WeChat Work
app.MapGet("/cgi-bin/gettoken", (HttpRequest r) =>
    NewToken(r.Query["corpid"] == S(org["wechat"]["corpid"]) && org["wechat"]["secrets"].AsArray().Any(s => S(s) == r.Query["corpsecret"])));

app.MapGet("/cgi-bin/department/list", (HttpRequest r) => CheckToken(r) ?? Ok("department", new JsonArray(Depts().Select(d =>
    (JsonNode)new JsonObject { ["id"] = d["id"].DeepClone(), ["name"] = S(d["name"]), ["parentid"] = d["parentid"].DeepClone(), ["order"] = d["order"].DeepClone() }).ToArray())));

app.MapGet("/cgi-bin/user/list", (HttpRequest r) =>
{
    string dept = r.Query["department_id"];
    if (CheckToken(r) is IResult e) return e;
    if (!Depts().Any(d => S(d["id"]) == dept)) return Error(60123, "invalid department");
    return Ok("userlist", new JsonArray(Users(dept).Select(u => (JsonNode)new JsonObject
    {
        // Every user gets gender "0" here, while the WeChat Work API reports each member's
        // recorded gender.
        ["userid"] = S(u["userid"]), ["name"] = S(u["name"]), ["department"] = new JsonArray(u["department"].DeepClone()),
        ["main_department"] = u["department"].DeepClone(), ["position"] = S(u["position"]), ["mobile"] = S(u["mobile"]),
        ["gender"] = "0", ["email"] = S(u["email"]), ["telephone"] = S(u["telephone"])
    }).ToArray()));
});

app.MapPost("/cgi-bin/message/send", async (HttpRequest r) =>
{
    if (CheckToken(r) is IResult e) return e;
    JsonObject body = await Body(r);
    // The body is kept as sent and invaliduser is always empty here, while WeChat Work lists in it
    // the recipients it could not find.
    return Keep("wechat", S(body["touser"]), body, "invaliduser", "");
});

// DingTalk
app.MapGet("/gettoken", (HttpRequest r) =>
    NewToken(r.Query["appkey"] == S(org["dingtalk"]["appkey"]) && r.Query["appsecret"] == S(org["dingtalk"]["appsecret"])));

app.MapPost("/topapi/v2/department/listsub", async (HttpRequest r) =>
{
    if (CheckToken(r) is IResult e) return e;
    string dept = S((await Body(r))["dept_id"]);
    return Ok("result", new JsonArray(Depts().Where(d => S(d["parentid"]) == dept).Select(d =>
        (JsonNode)new JsonObject { ["dept_id"] = d["id"].DeepClone(), ["name"] = S(d["name"]), ["parent_id"] = d["parentid"].DeepClone() }).ToArray()));
});

app.MapPost("/topapi/v2/user/list", async (HttpRequest r) =>
{
    if (CheckToken(r) is IResult e) return e;
    JsonObject body = await Body(r);
    string dept = S(body["dept_id"]);
    if (!Depts().Any(d => S(d["id"]) == dept)) return Error(60003, "invalid department");
    int cursor = int.Parse(S(body["cursor"])), size = int.Parse(S(body["size"]));
    var all = Users(dept).ToList();
    var page = all.Skip(cursor).Take(size).Select(u => (JsonNode)new JsonObject
    {
        // unionid is built here from the userid with a fixed prefix, while DingTalk gives an
        // opaque id of its own.
        ["userid"] = S(u["userid"]), ["name"] = S(u["name"]), ["email"] = S(u["email"]), ["mobile"] = S(u["mobile"]),
        ["telephone"] = S(u["telephone"]), ["unionid"] = "union-" + S(u["userid"]), ["title"] = S(u["position"]),
        ["dept_id_list"] = new JsonArray(u["department"].DeepClone())
    }).ToArray();
    bool more = cursor + size < all.Count;
    var result = new JsonObject { ["has_more"] = more, ["list"] = new JsonArray(page) };
    if (more) result["next_cursor"] = cursor + size;
    return Ok("result", result);
});

app.MapPost("/topapi/message/corpconversation/asyncsend_v2", async (HttpRequest r) =>
{
    if (CheckToken(r) is IResult e) return e;
    JsonObject body = await Body(r);
    if (S(body["userid_list"]) == "") return Error(40035, "userid_list is empty");
    // task_id here is the message's 1-based place in the kept list, counted just before it is
    // added, while DingTalk returns its own task number.
    return Keep("dingtalk", S(body["userid_list"]), body, "task_id", messages.Count + 1);
});

// For tests
app.MapGet("/_stub/messages", () => { lock (gate) return Results.Text(messages.ToJsonString(), "application/json"); });
app.MapGet("/_stub/org", () => { lock (gate) return Results.Text(org.ToJsonString(), "application/json"); });
app.MapPut("/_stub/org", async (HttpRequest r) => { var o = await Body(r); lock (gate) org = o; return Results.Ok(); });
app.MapPost("/_stub/expire", () => { lock (gate) foreach (var t in tokens.Keys.ToList()) tokens[t] = DateTime.Now; return Results.Ok(); });

Console.WriteLine($"listening on 127.0.0.1:{port}");
app.Run();
