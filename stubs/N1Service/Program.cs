// Stand-in for the company's auth service, API and download server, which can't be had here.
// It answers their protocol at the product's own host names (stubs/start.sh points them at this
// machine) from its data: data/users.tsv, data/catalogue.tsv and the stored files in data/files.
using System.Collections.Concurrent;
using System.Globalization;

var app = WebApplication.CreateBuilder(args).Build();
string data = Path.Combine(app.Environment.ContentRootPath, "data");

string[][] Rows(string name) => File.ReadAllLines(Path.Combine(data, name)).Skip(1)
    .Where(l => l.Length > 0).Select(l => l.Split('\t')).ToArray();
double Number(string s) => double.Parse(s, CultureInfo.InvariantCulture);

var users = Rows("users.tsv").ToDictionary(f => f[0], f => new User(f[0], f[1], bool.Parse(f[2]), int.Parse(f[3]), Number(f[4])));
var catalogue = Rows("catalogue.tsv").Select(f => new Revision(f[0], f[1], Number(f[2]), f[3])).ToList();
// Issued tokens are kept until the process stops. This stub never enforces the 3600-second
// lifetime that its token reply states, whereas an OAuth server rejects a token once it has
// expired.
var tokens = new ConcurrentDictionary<string, User>();

// The name a revision is stored and downloaded under, formed as the updater forms it: "045_67_" + the name without spaces.
string Prepended(Revision r)
{
    int major = (int)Math.Floor(r.SwRev);
    int minor = (int)Math.Round(100 * (r.SwRev - major));
    return $"{major:000}_{minor:00}_{r.Filename.Replace(" ", "")}";
}

User? Caller(HttpRequest request)
{
    string header = request.Headers.Authorization.ToString();
    return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out User? user) ? user : null;
}

app.MapPost("/connect/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (form["grant_type"] != "password" || !users.TryGetValue(form["username"].ToString(), out User? user) || user.Password != form["password"])
        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
    string token = Guid.NewGuid().ToString("N");
    tokens[token] = user;
    return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
});

app.MapGet("/api/V1/n1user", (HttpRequest request) => Caller(request) is User u
    ? Results.Json(new { userName = u.Name, isActive = u.IsActive, legacyUserId = u.LegacyUserId, swRev = u.SwRev })
    : Results.Unauthorized());

app.MapPost("/api/V1/util/GetLatestSoftwareRevisionsForExcel", (HttpRequest request, Search search) =>
{
    if (Caller(request) == null)
        return Results.Unauthorized();
    var latest = catalogue.Where(r => r.SwRev <= search.SwRev).GroupBy(r => r.Filename)
        .Select(g => g.OrderByDescending(r => r.SwRev).First())
        .Select(r => new
        {
            destFolder = r.DestFolder,
            fileDateTime = r.FileDateTime,
            filename = r.Filename,
            fileNamePrepended = Prepended(r),
            fileSize = new FileInfo(Path.Combine(data, "files", Prepended(r))).Length,
            swRev = r.SwRev
        });
    return Results.Json(latest);
});

app.MapGet("/Updater/{name}", (string name) => catalogue.Any(r => Prepended(r) == name)
    ? Results.File(Path.Combine(data, "files", name), "application/octet-stream")
    : Results.NotFound());

app.Run();

record User(string Name, string Password, bool IsActive, int LegacyUserId, double SwRev);
record Revision(string Filename, string DestFolder, double SwRev, string FileDateTime);
record Search(double SwRev, int UserId);
