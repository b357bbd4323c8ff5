// Stands in for the app's backend (auth server, API gateway and media server on one base URL):
// a minimal API over the in-memory store of Store.cs. Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System.Text.Json.Nodes;
using static Store;

// Runs the whole backend in one process: it loads the store from seed.json and the placeholder
// image from the build folder, and configuration may override the token lifetime, client id and
// deep-link base before any request is served. A middleware lets one request in at a time through
// a single semaphore, so handlers change the store's lists and dictionaries without locks of their
// own. The same middleware resolves the bearer into Items["user"] and answers 401 with the message
// for a forged or expired token before any endpoint runs. Endpoints in the signedIn group answer
// 401 when no token came, and Auth.Map adds the auth routes to both groups. Mine lets a caller act
// only on their own profile or on one that shares a non-empty familyId with theirs; the family,
// favourite, address and adhesion routes go through it. Requests are logged to the console with
// their status once the semaphore is released, and e-mails to partners and the team are only
// written to the console.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
Auth.AccessLifetime = app.Configuration.GetValue("AccessTokenLifetime", Auth.AccessLifetime);
Auth.ClientId = app.Configuration.GetValue("ClientId", Auth.ClientId)!;
Auth.DeepLinkBase = app.Configuration.GetValue("DeepLinkBase", Auth.DeepLinkBase)!;
var placeholder = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "placeholder.png"));

// One request at a time over the store; the bearer's user (if any) goes into Items["user"].
var gate = new SemaphoreSlim(1);
app.Use(async (c, next) =>
{
    await gate.WaitAsync();
    try
    {
        try { c.Items["user"] = Auth.Bearer(c); }
        catch (UnauthorizedAccessException e) { c.Response.StatusCode = 401; await c.Response.WriteAsync(e.Message); return; }
        await next();
    }
    finally
    {
        gate.Release();
        Console.WriteLine($"{c.Request.Method} {c.Request.Path}{c.Request.QueryString} -> {c.Response.StatusCode}");
    }
});
var signedIn = app.MapGroup("").AddEndpointFilter(async (ctx, next) => ctx.HttpContext.Items["user"] is null ? Results.Unauthorized() : await next(ctx));
Auth.Map(app, signedIn);
Guid? UserId(HttpContext c) => (c.Items["user"] as JsonObject)?.G("id");
Guid Me(HttpContext c) => Auth.Me(c).G("id");
IResult Json(JsonNode? n) => n is null ? Results.NotFound() : Results.Json(n);
// A profile the caller may act on: their own or one of their family.
JsonObject? Mine(HttpContext c, Guid profileId) => Profile(profileId) is JsonObject p && (p.G("id") == Me(c)
    || p.G("familyId") != Guid.Empty && p.G("familyId") == Profile(Me(c))?.G("familyId")) ? p : null;

// ---- search, categories, features, entities
app.MapGet("/public/Search/GetPage", (HttpContext c) => Results.Json(Search(c, UserId(c))));
app.MapGet("/public/Categories/GetAll", (HttpContext c) => Results.Json(CategoryTree
    .Where(x => c.Qb("allCat") || (int)x!["nbAct"]! > 0).Select(x => (JsonNode?)CategoryTreeNode(x!, c.Qi("limitdepth", -1), c.Qb("allCat"))).ToArr()));
app.MapGet("/public/Categories/GetAllFlat", (HttpContext c) => Results.Json(Categories
    .Where(x => c.Qb("allCat") || (int)x["nbAct"]! > 0).Select(x => (JsonNode?)CategoryFlat(x)).ToArr()));
app.MapGet("/public/features/GetFeatures", () => Results.Json(Features
    .Select(t => (JsonNode?)t.Clone().Set("features", t.Arr("features").Select(f => (JsonNode?)FeatureView(f!)).ToArr())).ToArr()));
app.MapGet("/public/entite/Get", (HttpContext c) => Json(Entity(c.Qg("idEntite")) is JsonObject e ? EntityView(e) : null));
app.MapGet("/Entite/GetList", (HttpContext c) => Results.Json(c.Ql("idEntite").Select(Entity).OfType<JsonObject>().Select(e => (JsonNode?)EntityView(e)).ToArr()));
app.MapGet("/public/price/GetByEntite", (HttpContext c) => Json(Entity(c.Qg("idEntite"))?.Arr("prices").DeepClone()));
app.MapGet("/public/openHours/Get", (HttpContext c) => Json(Entity(c.Qg("IdEntite")) is JsonObject e ? EntityView(e)["openHours"]!.DeepClone() : null));
JsonArray? Schedules(IEnumerable<Guid> activityIds) => activityIds.SelectMany(id => Entities.SelectMany(e => e.Arr("activities")
    .Where(a => a.G("id") == id && !a!.B("inactive")).SelectMany(a => a!.Arr("schedulesGroup").Select(g => (JsonNode?)GroupView(g!, a, e))))).ToArr();
app.MapGet("/public/schedules/GetSchedules", (HttpContext c) => Results.Json(Schedules(new[] { c.Qg("idActivitie") })));
app.MapGet("/public/schedules/GetSchedulesByList", (HttpContext c) => Results.Json(Schedules(c.Ql("listIdActivitie"))));

// ---- news and events (visibleOnly=True keeps the public ones)
JsonArray? Posts(Guid entityId, string kind, bool visibleOnly) => Entity(entityId) is JsonObject e
    ? e.Arr(kind).Where(n => !visibleOnly || n!.B("public")).Select(n => (JsonNode?)n!.Clone().Set("groupId", e.S("id"))).ToArr() : null;
app.MapGet("/news/AllInGroup/{id:guid}", (Guid id, HttpContext c) => Json(Posts(id, "news", c.Qb("visibleOnly"))));
app.MapGet("/event/AllInGroup/{id:guid}", (Guid id, HttpContext c) => Json(Posts(id, "events", c.Qb("visibleOnly"))));
app.MapGet("/public/news/group/{id:guid}", (Guid id) => Posts(id, "news", true) is JsonArray news ? Results.Json(new JsonObject
{
    ["id"] = id.ToString(), ["creationDate"] = DateTime.UtcNow, ["nbNews"] = news.Count, ["nbEvents"] = Posts(id, "events", true)!.Count,
    ["lstNews"] = news, ["lstEvents"] = Posts(id, "events", true),
}) : Results.NotFound());

// ---- addresses: places of the seed, distances from the haversine distance and a speed per transport mode
app.MapGet("/public/Address/AutoCompletePlaces", (HttpContext c) => Results.Json(PlacesByPrefix(c.Q("input"))
    .Select(p => (JsonNode?)new JsonObject { ["placeId"] = p.S("placeId"), ["structuredResult"] = p.S("label") }).ToArr()));
app.MapGet("/public/Address/PlaceLocation", (HttpContext c) => Json(Places.FirstOrDefault(p => p.S("placeId") == c.Q("placeId")) is JsonObject p
    ? new JsonObject { ["latitude"] = p.D("latitude"), ["longitude"] = p.D("longitude") } : null));
app.MapGet("/public/Address/AddressByCoordinates", (HttpContext c) => Results.Json(new JsonObject { ["label"] = NearestPlace(c.Qd("Latitude"), c.Qd("Longitude")).S("label") }));
app.MapGet("/public/Address/Coordinates", (HttpContext c) =>
{
    // The app sends the whole Address as JSON (PascalCase); a plain "street, zip city" text works too.
    var text = c.Q("addressString") ?? "";
    var a = text.TrimStart().StartsWith('{') ? JsonNode.Parse(text, CaseInsensitive)!.AsObject() : new JsonObject { ["address_1"] = text };
    var zip = a.S("zip_Code") ?? System.Text.RegularExpressions.Regex.Match(text, @"\b\d{5}\b").Value;
    var place = Geocode(a.S("city") ?? text.Split(',').Last(), zip);
    if (place == null) return Results.NotFound();
    return Results.Json(new JsonObject
    {
        ["id"] = (a.G("id") == Guid.Empty ? Guid.NewGuid() : a.G("id")).ToString(), ["profileId"] = a.G("profileId").ToString(), ["typeAddress"] = a.D("typeAddress") ?? 32,
        ["name"] = a.S("name"), ["address_1"] = a.S("address_1"), ["zip_Code"] = string.IsNullOrEmpty(zip) ? place.S("zipCode") : zip, ["city"] = a.S("city") ?? place.S("city"),
        ["latitude_Localisation"] = place.D("latitude"), ["longitude_Localisation"] = place.D("longitude"), ["creation_Date"] = DateTime.Now,
    });
});
var speeds = new (int Mode, double Kmh)[] { (1, 15), (2, 5), (3, 25), (4, 50) };
app.MapGet("/public/Address/Distance", (HttpContext c) =>
{
    var km = Km(c.Qd("fromLat"), c.Qd("fromLng"), c.Qd("toLat"), c.Qd("toLng"));
    JsonObject Pos(string lat, string lng) => new() { ["latitude"] = c.Qd(lat), ["longitude"] = c.Qd(lng) };
    return Results.Json(speeds.Select(s =>
    {
        var seconds = (long)Math.Round(km / s.Kmh * 3600);
        var duration = seconds >= 3600 ? $"{seconds / 3600} h {seconds % 3600 / 60:00}" : $"{Math.Max(1, seconds / 60)} min";
        return (JsonNode?)new JsonObject
        {
            ["from"] = Pos("fromLat", "fromLng"), ["to"] = Pos("toLat", "toLng"), ["transportMode"] = s.Mode,
            ["duration"] = new JsonObject { ["value"] = seconds, ["texte"] = duration },
            ["distance"] = new JsonObject { ["value"] = (long)Math.Round(km * 1000), ["texte"] = km < 1 ? $"{km * 1000:0} m" : $"{km:0.0} km".Replace('.', ',') },
        };
    }).ToArr());
});

// ---- profile: favourites, favourite categories, favourite addresses, family
signedIn.MapGet("/profile/FavoriteAssociations", (HttpContext c) => Results.Json(Auth.Me(c).Arr("favorites").DeepClone()));
signedIn.MapPost("/profile/FavoriteAssociation/{id:guid}", (Guid id, HttpContext c) =>
{
    if (Entity(id) == null) return Results.NotFound();
    var favorites = Auth.Me(c).Arr("favorites");
    if (!favorites.Any(f => f!.ToString() == id.ToString())) favorites.Add(id.ToString());
    return Results.Ok(new JsonObject());
});
signedIn.MapDelete("/profile/FavoriteAssociation/{id:guid}", (Guid id, HttpContext c) =>
    Auth.Me(c).Arr("favorites").FirstOrDefault(f => f!.ToString() == id.ToString()) is JsonNode f && Auth.Me(c).Arr("favorites").Remove(f) ? Results.Ok(new JsonObject()) : Results.NotFound());
signedIn.MapGet("/profile/FavoriteCategory/{idUser:guid}", (Guid idUser, HttpContext c) => Json(Mine(c, idUser)?.Arr("favoriteCategories").DeepClone()));
signedIn.MapPost("/profile/FavoriteCategory/{idUser:guid}/{idCategory:guid}", (Guid idUser, Guid idCategory, HttpContext c) =>
{
    if (Mine(c, idUser) is not JsonObject p || Category(idCategory) == null) return Results.NotFound();
    if (!p.Arr("favoriteCategories").Any(x => x!.ToString() == idCategory.ToString())) p.Arr("favoriteCategories").Add(idCategory.ToString());
    return Results.Ok(new JsonObject());
});
signedIn.MapDelete("/profile/FavoriteCategory/{idUser:guid}/{idCategory:guid}", (Guid idUser, Guid idCategory, HttpContext c) =>
    Mine(c, idUser)?.Arr("favoriteCategories") is JsonArray a && a.FirstOrDefault(x => x!.ToString() == idCategory.ToString()) is JsonNode x && a.Remove(x)
        ? Results.Ok(new JsonObject()) : Results.NotFound());
signedIn.MapGet("/profile/FavoritesAddresses/{idUser:guid}", (Guid idUser, HttpContext c) => Mine(c, idUser) == null ? Results.NotFound()
    : Results.Json(Addresses.Where(a => a.G("profileId") == idUser).Select(a => (JsonNode?)a.Clone()).ToArr()));
var addressTypes = new[] { "contact", "facturation", "activite", "cours", "autre", "user" };
signedIn.MapPost("/profile/FavoriteAddress", (JsonObject body, HttpContext c) =>
{
    var address = body.Clone().Set("profileId", (body.G("profileId") == Guid.Empty ? Me(c) : body.G("profileId")).ToString());
    if (Array.IndexOf(addressTypes, address.S("typeAddress")?.ToLowerInvariant()) is int t and >= 0) address["typeAddress"] = 1 << t;   // enum sent by name
    if (Mine(c, address.G("profileId")) == null) return Results.NotFound();
    if (address.G("id") == Guid.Empty || Addresses.Any(a => a.G("id") == address.G("id"))) address["id"] = Guid.NewGuid().ToString();
    Addresses.Add(address.Set("creation_Date", DateTime.Now));
    return Results.Json(address.Clone());
});
signedIn.MapDelete("/profile/FavoriteAddress/{idUser:guid}/{idAddress:guid}", (Guid idUser, Guid idAddress, HttpContext c) =>
    Mine(c, idUser) != null && Addresses.RemoveAll(a => a.G("id") == idAddress && a.G("profileId") == idUser) > 0 ? Results.Ok(new JsonObject()) : Results.NotFound());

JsonObject ProfileView(JsonObject p) => p.Clone().Set("favoriteCategories", p.Arr("favoriteCategories")
    .Select(x => (JsonNode?)new JsonObject { ["profileId"] = p.S("id"), ["categoryId"] = x!.ToString() }).ToArr());
signedIn.MapGet("/family", (HttpContext c) => Results.Json(Profiles
    .Where(p => p.G("id") != Me(c) && Mine(c, p.G("id")) != null).Select(p => (JsonNode?)ProfileView(p)).ToArr()));
signedIn.MapGet("/family/relative/{id:guid}", (Guid id, HttpContext c) => Json(Mine(c, id) is JsonObject p ? ProfileView(p) : null));
signedIn.MapDelete("/profile/{id:guid}", (Guid id, HttpContext c) =>
{
    if (id == Me(c) || Mine(c, id) is not JsonObject p) return Results.NotFound(false);
    Profiles.Remove(p);
    Addresses.RemoveAll(a => a.G("profileId") == id);
    return Results.Json(true);
});
JsonObject Fill(JsonObject p, JsonObject body)
{
    foreach (var k in new[] { "firstName", "lastName", "birthday" }) if (body[k] != null) p[k] = body[k]!.DeepClone();
    return p;
}
signedIn.MapPost("/profile", (JsonObject body, HttpContext c) =>
{
    var me = Auth.Me(c);
    if (body.G("id") == Me(c))   // the account's own profile, made after registration or a first external sign-in
    {
        if (Profile(Me(c)) is JsonObject own) return Results.Json(ProfileView(own));
        var created = Fill(new JsonObject { ["id"] = me.S("id"), ["firstName"] = me.S("givenName"), ["lastName"] = me.S("familyName") }, body);
        Profiles.Add(created);
        return Results.Json(ProfileView(created));
    }
    if (body.G("id") != Guid.Empty) return Results.Conflict();
    // A relative: joins the caller's family, which is made on the first one.
    var mine = Profile(Me(c)) ?? new JsonObject { ["id"] = me.S("id"), ["firstName"] = me.S("givenName"), ["lastName"] = me.S("familyName") };
    if (!Profiles.Contains(mine)) Profiles.Add(mine);
    if (mine.G("familyId") == Guid.Empty) mine.Set("familyId", Guid.NewGuid().ToString()).Set("isFamilyMod", true);
    var relative = Fill(new JsonObject { ["id"] = Guid.NewGuid().ToString(), ["familyId"] = mine.S("familyId"), ["isFamilyMod"] = false }, body);
    Profiles.Add(relative);
    return Results.Json(ProfileView(relative));
});
signedIn.MapPut("/profile", (JsonObject body, HttpContext c) => Json(Mine(c, body.G("id")) is JsonObject p ? ProfileView(Fill(p, body)) : null));

// ---- adhesions (memberships through an adherent's invitation code)
signedIn.MapGet("/adhesion/user/{idUser:guid}", (Guid idUser, HttpContext c) => Mine(c, idUser) == null && idUser != Me(c) ? Results.NotFound()
    : Results.Json(Adhesions.Where(a => a.G("idUser") == idUser || a.G("idProfil") == idUser).Select(a => (JsonNode?)AdhesionView(a)).ToArr()));
signedIn.MapDelete("/adhesion/{id:guid}", (Guid id, HttpContext c) =>
{
    if (Adhesions.RemoveAll(a => a.G("id") == id && a.G("idUser") == Me(c)) == 0) return Results.NotFound();
    return Results.Json(Adhesions.Where(a => a.G("idUser") == Me(c)).Select(a => (JsonNode?)AdhesionView(a)).ToArr());
});
signedIn.MapGet("/adherent/invite/{code}", (string code) =>
    !System.Text.RegularExpressions.Regex.IsMatch(code, "^[a-zA-Z0-9]{5}-[a-zA-Z0-9]{5}$") ? Results.BadRequest()
    : Json(Adherents.FirstOrDefault(a => string.Equals(a.S("codeInvite"), code, StringComparison.OrdinalIgnoreCase))?.Clone()));
signedIn.MapPost("/adhesion", (JsonObject body, HttpContext c) =>
{
    var profile = body.G("idProfil") == Guid.Empty ? Me(c) : body.G("idProfil");
    if (Adherents.All(a => a.G("id") != body.G("idAdherent")) || Mine(c, profile) == null) return Results.NotFound();
    if (Adhesions.Any(a => a.G("idAdherent") == body.G("idAdherent") && (a.G("idProfil") == Guid.Empty ? a.G("idUser") : a.G("idProfil")) == profile)) return Results.Conflict();
    var id = Guid.NewGuid();
    Adhesions.Add(new JsonObject { ["id"] = id.ToString(), ["idUser"] = Me(c).ToString(), ["idProfil"] = body.S("idProfil"), ["valide"] = true, ["idAdherent"] = body.S("idAdherent") });
    return Results.Json(id);
});

// ---- notifications of the signed-in user, 10 a page
IEnumerable<JsonObject> MyNotifications(HttpContext c) => Notifications.Where(n => n.G("follower") == Me(c));
signedIn.MapGet("/notifications/Unread", (HttpContext c) => MyNotifications(c).Count(n => n["readDate"] is null));
signedIn.MapGet("/notifications/List/{page:int}", (int page, HttpContext c) => Results.Json(MyNotifications(c)
    .OrderByDescending(n => n.S("publishDate") ?? n.S("creationDate")).Skip((Math.Max(1, page) - 1) * 10).Take(10).Select(n => (JsonNode?)n.Clone()).ToArr()));
signedIn.MapPut("/notifications/MarkAllAsRead", (HttpContext c) =>
{
    foreach (var n in MyNotifications(c).Where(n => n["readDate"] is null)) n["readDate"] = DateTime.Now;
    return Results.Ok(new JsonObject());
});
IResult MarkRead(Guid id, HttpContext c, bool read) => MyNotifications(c).FirstOrDefault(n => n.G("id") == id) is JsonObject n
    ? Results.Ok(n.Set("readDate", read ? n["readDate"]?.DeepClone() ?? DateTime.Now : null).Clone()) : Results.NotFound();
signedIn.MapPut("/notifications/MarkAsRead/{id:guid}", (Guid id, HttpContext c) => MarkRead(id, c, true));
signedIn.MapPut("/notifications/MarkAsUnread/{id:guid}", (Guid id, HttpContext c) => MarkRead(id, c, false));

// ---- push registration of the device
signedIn.MapPost("/Hub/Register", (HttpContext c) =>
{
    var id = Guid.NewGuid();
    Devices[id] = new JsonObject { ["user"] = Me(c).ToString(), ["pns"] = c.Q("Pns") ?? "fcm" };
    return Results.Json(id);
});
signedIn.MapPut("/Hub/Register/{id:guid}", (Guid id, JsonObject body, HttpContext c) =>
{
    if (!Devices.ContainsKey(id)) return Results.NotFound();
    Devices[id] = body.Clone().Set("user", Me(c).ToString());
    return Results.Ok(new JsonObject());
});
signedIn.MapDelete("/Hub/Register/{id:guid}", (Guid id) => Devices.Remove(id) ? Results.Ok(new JsonObject()) : Results.NotFound());

// ---- e-mails to partners and to the team: written to the console
IResult SendMail(JsonObject body, string to, string subject)
{
    if (string.IsNullOrWhiteSpace(body.S("message")) || string.IsNullOrWhiteSpace(body.S("email"))) return Results.BadRequest(false);
    Console.WriteLine($"MAIL to={to} from={body.S("email")} name=\"{body.S("name")}\" subject=\"{subject}\" message=\"{body.S("message")}\"");
    return Results.Json(true);
}
app.MapPost("/public/email/ContactAsso", (JsonObject body) => SendMail(body, body.S("emailPartner") ?? "", $"Contact pour {body.S("namePartner")}"));
app.MapPost("/public/email/ContactAdmin", (JsonObject body) => SendMail(body, "contact@brivilor.example", $"Contact ({body.S("subject")})"));
app.MapPost("/public/email/InvitAsso", (JsonObject body) => string.IsNullOrWhiteSpace(body.S("emailPartner")) ? Results.BadRequest(false)
    : SendMail(body, body.S("emailPartner")!, $"Invitation pour {body.S("namePartner")}"));

// ---- media: uploaded pictures, the placeholder for the seed's media ids
app.MapGet("/image/{id:guid}/{width:int?}/{height:int?}", (Guid id) => Media.TryGetValue(id, out var m) ? Results.Bytes(m.Bytes, m.Type)
    : SeedMedia.Contains(id) ? Results.Bytes(placeholder, "image/png") : Results.NotFound());
signedIn.MapPost("/media/image/addAvatar", async (HttpContext c) =>
{
    var form = await c.Request.ReadFormAsync();
    if ((form.Files["file"] ?? form.Files.FirstOrDefault()) is not IFormFile file || file.Length == 0) return Results.BadRequest();
    using var bytes = new MemoryStream();
    await file.CopyToAsync(bytes);
    var id = Guid.NewGuid();
    Media[id] = (bytes.ToArray(), file.ContentType ?? "image/png");
    return Results.Json(id);
});
signedIn.MapDelete("/media/image", (HttpContext c) => Results.Json(Media.Remove(c.Qg("imgId"))));

app.Run();
