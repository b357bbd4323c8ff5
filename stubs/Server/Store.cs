// Stands in for the app's backend: the in-memory store, seeded from seed.json, and the lookups
// (geography, categories, features, schedules, search) that the answers are computed from.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

static class Store
{
    public static JsonObject Seed = new();
    public static List<JsonObject> Places = new(), Categories = new(), Features = new(), Entities = new(), Adherents = new(),
        Users = new(), Profiles = new(), Addresses = new(), Adhesions = new(), Notifications = new();
    public static List<JsonNode> CategoryTree = new();
    public static Dictionary<Guid, (byte[] Bytes, string Type)> Media = new();
    public static HashSet<Guid> SeedMedia = new();
    public static Dictionary<Guid, JsonNode> Devices = new();
    public static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    public static void Load(string path)
    {
        Seed = JsonNode.Parse(File.ReadAllText(path), CaseInsensitive)!.AsObject();
        List<JsonObject> L(string key) => Seed[key]?.AsArray().Select(n => n!.AsObject()).ToList() ?? new();
        (Places, Features, Entities, Adherents, Users, Profiles, Addresses, Adhesions, Notifications) =
            (L("places"), L("featureTypes"), L("entities"), L("adherents"), L("users"), L("profiles"), L("addresses"), L("adhesions"), L("notifications"));
        CategoryTree = Seed["categories"]!.AsArray().ToList()!;
        // Category fields the app reads but the seed leaves out: level, parent, children and activity counts.
        void Walk(JsonNode c)
        {
            var node = c.S("node")!;
            var subs = c["subCategories"]?.AsArray() ?? new JsonArray();
            if (c["subCategories"] is null) c["subCategories"] = subs;
            c["nodeLevel"] = node.Trim('/').Split('/').Length;
            c["parentNode"] = node[..(node.TrimEnd('/').LastIndexOf('/') + 1)];
            c["nbChild"] = subs.Count;
            Categories.Add(c.AsObject());
            foreach (var s in subs) Walk(s!);
        }
        CategoryTree.ForEach(Walk);
        foreach (var c in Categories) c["nbAct"] = Activities().Count(a => ActivityCategories(a).Any(x => x.S("node")!.StartsWith(c.S("node")!)));
        // Every media id named in the seed answers with the placeholder picture.
        void Scan(JsonNode? n)
        {
            if (n is JsonObject o) foreach (var (k, v) in o) { if ((k == "idMedia" || k == "mediaId") && Guid.TryParse(v?.ToString(), out var g)) SeedMedia.Add(g); else Scan(v); }
            else if (n is JsonArray a) foreach (var x in a) Scan(x);
        }
        Scan(Seed);
    }

    // ---- JSON helpers
    public static string? S(this JsonNode? n, string k) => n?[k]?.ToString();
    public static Guid G(this JsonNode? n, string k) => Guid.TryParse(n.S(k), out var g) ? g : Guid.Empty;
    public static double? D(this JsonNode? n, string k) => double.TryParse(n.S(k), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
    public static bool B(this JsonNode? n, string k) => n?[k] is JsonValue v && v.TryGetValue<bool>(out var b) && b;
    public static JsonArray Arr(this JsonNode n, string k) => n[k] as JsonArray ?? (JsonArray)(n[k] = new JsonArray());
    public static JsonObject Clone(this JsonNode n, params string[] drop)
    {
        var o = n.DeepClone().AsObject();
        foreach (var k in drop) o.Remove(k);
        return o;
    }
    public static JsonObject Set(this JsonObject o, string k, JsonNode? v) { o[k] = v; return o; }
    public static JsonArray ToArr(this IEnumerable<JsonNode?> items) => new(items.ToArray());
    public static JsonArray Ids(IEnumerable<Guid> ids) => ids.Select(g => (JsonNode?)g.ToString()).ToArr();

    // ---- query helpers: the app sends True/False booleans, invariant numbers and ['guid','guid'] lists
    public static string? Q(this HttpContext c, string k) => c.Request.Query.TryGetValue(k, out var v) ? v.FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? "" : null;
    public static int Qi(this HttpContext c, string k, int def = 0) => int.TryParse(c.Q(k), out var i) ? i : def;
    public static double Qd(this HttpContext c, string k) => double.TryParse(c.Q(k), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public static bool Qb(this HttpContext c, string k, bool def = false) => bool.TryParse(c.Q(k), out var b) ? b : def;
    public static Guid Qg(this HttpContext c, string k) => Guid.TryParse(c.Q(k), out var g) ? g : Guid.Empty;
    public static List<Guid> Ql(this HttpContext c, string k) =>
        (c.Q(k) ?? "").Trim('[', ']').Split(',').Select(s => Guid.TryParse(s.Trim(' ', '\'', '"'), out var g) ? g : Guid.Empty).Where(g => g != Guid.Empty).ToList();

    // ---- lookups
    public static IEnumerable<JsonObject> Activities() => Entities.SelectMany(e => e.Arr("activities").Select(a => a!.AsObject()));
    public static JsonObject? Entity(Guid id) => Entities.FirstOrDefault(e => e.G("id") == id);
    public static JsonObject? User(Guid id) => Users.FirstOrDefault(u => u.G("id") == id);
    public static JsonObject? UserByEmail(string? email) => Users.FirstOrDefault(u => string.Equals(u.S("email"), email?.Trim(), StringComparison.OrdinalIgnoreCase));
    public static JsonObject? Profile(Guid id) => Profiles.FirstOrDefault(p => p.G("id") == id);
    public static JsonObject? Category(Guid id) => Categories.FirstOrDefault(c => c.G("id") == id);
    public static IEnumerable<JsonObject> ActivityCategories(JsonNode a) => a.Arr("categories").Select(x => Category(Guid.Parse(x!.ToString()))).OfType<JsonObject>();
    public static JsonObject? Feature(Guid id) => Features.SelectMany(t => t.Arr("features")).FirstOrDefault(f => f.G("id") == id)?.AsObject();
    public static JsonObject? FeatureType(Guid featureId) => Features.FirstOrDefault(t => t.Arr("features").Any(f => f.G("id") == featureId));

    // ---- shapes the app reads
    public static JsonObject CategoryFlat(JsonNode c) => c.Clone("subCategories");
    public static JsonObject CategoryTreeNode(JsonNode c, int depth, bool all) => CategoryFlat(c).Set("subCategories", depth == 1 ? new JsonArray()
        : c.Arr("subCategories").Where(s => all || (int)s!["nbAct"]! > 0).Select(s => (JsonNode?)CategoryTreeNode(s!, depth - 1, all)).ToArr());
    public static JsonObject FeatureView(JsonNode f) => f.Clone()
        .Set("idFeatureType", FeatureType(f.G("id"))!.S("id")).Set("featuresType", FeatureType(f.G("id"))!.Clone("features"));
    public static JsonObject ActivityView(JsonNode a) => a.Clone("schedulesGroup")
        .Set("categories", ActivityCategories(a).Select(c => (JsonNode?)CategoryFlat(c)).ToArr());
    public static JsonObject EntityView(JsonObject e)
    {
        var o = e.Clone("activities", "prices", "news", "events");
        o["activities"] = e.Arr("activities").Select(a => (JsonNode?)ActivityView(a!)).ToArr();
        o["openHours"] = e.Arr("openHours").Select(h => (JsonNode?)h!.Clone().Set("idEntite", e.S("id"))).ToArr();
        foreach (var m in o.Arr("media")) m!["idEntite"] = e.S("id");
        return o;
    }
    public static JsonObject GroupView(JsonNode g, JsonNode activity, JsonObject entity) => g.Clone("features")
        .Set("idActivities", activity.S("id"))
        .Set("schedulesRRULE", g.Arr("schedulesRRULE").Select(s => (JsonNode?)s!.Clone().Set("idSheduleGroup", g.S("id"))).ToArr())
        .Set("featuresGroups", g.Arr("features").Select(f => Feature(Guid.Parse(f!.ToString()))).OfType<JsonObject>()
            .Select(f => (JsonNode?)new JsonObject { ["idScheduleGroup"] = g.S("id"), ["idFeature"] = f.S("id"), ["feature"] = FeatureView(f) }).ToArr())
        .Set("address", (activity["address"] ?? entity["address"])!.DeepClone());
    public static JsonObject AdhesionView(JsonObject a) => a.Clone().Set("adherent", Adherents.FirstOrDefault(x => x.G("id") == a.G("idAdherent"))?.Clone());

    // ---- geography: haversine distance in km, places of the seed for autocomplete and geocoding
    public static double Km(double lat1, double lng1, double lat2, double lng2)
    {
        double R(double d) => d * Math.PI / 180;
        var h = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lng2 - lng1) / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(h));
    }
    public static string Plain(string? s) => new string((s ?? "").Normalize(NormalizationForm.FormD)
        .Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant().Trim();
    public static IEnumerable<JsonObject> PlacesByPrefix(string? input) =>
        Places.Where(p => Plain(input).Length > 0 && (Plain(p.S("label")).StartsWith(Plain(input)) || Plain(p.S("zipCode")).StartsWith(Plain(input))));
    public static JsonObject? Geocode(string? city, string? zip) =>
        Places.FirstOrDefault(p => !string.IsNullOrWhiteSpace(zip) && p.S("zipCode") == zip.Trim())
        ?? Places.FirstOrDefault(p => Plain(p.S("city")) == Plain(city));
    public static JsonObject NearestPlace(double lat, double lng) => Places.MinBy(p => Km(lat, lng, p.D("latitude")!.Value, p.D("longitude")!.Value))!;
    public static (JsonObject? Address, double Km) NearestAddress(JsonObject e, double lat, double lng) =>
        e.Arr("address").Concat(e.Arr("activities").SelectMany(a => a!.Arr("address"))).OfType<JsonObject>()
            .Where(a => a.D("latitude_Localisation") != null)
            .Select(a => ((JsonObject?)a, Km(lat, lng, a.D("latitude_Localisation")!.Value, a.D("longitude_Localisation")!.Value)))
            .DefaultIfEmpty((null, double.MaxValue)).MinBy(x => x.Item2);

    // ---- schedules: weekday (1 Monday .. 7 Sunday, as the app numbers them) and time of day (seconds)
    static readonly string[] DayCodes = { "MO", "TU", "WE", "TH", "FR", "SA", "SU" };
    public static IEnumerable<int> Weekdays(JsonNode s)
    {
        var start = DateTime.Parse(s.S("startDate")!, CultureInfo.InvariantCulture);
        var rule = (s.S("recurrencePattern") ?? "").Split(';').Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0].ToUpperInvariant(), p => p[1].ToUpperInvariant());
        if (rule.TryGetValue("BYDAY", out var byDay))
            return byDay.Split(',').Select(d => Array.IndexOf(DayCodes, d[^2..]) + 1).Where(d => d > 0);
        if (s.B("isRecurring") && rule.GetValueOrDefault("FREQ") is "DAILY" or "HOURLY")
            return Enumerable.Range(1, 7);
        return new[] { ((int)start.DayOfWeek + 6) % 7 + 1 };
    }
    public static bool ScheduleMatches(JsonNode s, int day, int startSec, int endSec)
    {
        var from = DateTime.Parse(s.S("startDate")!, CultureInfo.InvariantCulture).TimeOfDay.TotalSeconds;
        var to = from + (s.D("duration") ?? 0) * 60;
        return (day == 0 || Weekdays(s).Contains(day)) && (startSec == 0 || from >= startSec) && (endSec == 0 || to <= endSec);
    }
    // Features: at least one of the chosen features of each chosen type (several ages may be chosen).
    public static bool GroupMatches(JsonNode g, List<Guid> features, int day, int startSec, int endSec)
    {
        var own = g.Arr("features").Select(f => Guid.Parse(f!.ToString())).ToHashSet();
        return features.GroupBy(f => FeatureType(f)?.G("id")).All(t => t.Any(own.Contains))
            && (day == 0 && startSec == 0 && endSec == 0 || g.Arr("schedulesRRULE").Any(s => ScheduleMatches(s!, day, startSec, endSec)));
    }

    // ---- search (GET /public/Search/GetPage)
    public static JsonArray Search(HttpContext c, Guid? userId)
    {
        double lat = c.Qd("startLocLattitude"), lng = c.Qd("startLocLong");
        int day = c.Qi("ScheduleDay"), startSec = c.Qi("ScheduleStartTime"), endSec = c.Qi("ScheduleEndTime");
        int distance = c.Qi("distance", 20), pageSize = Math.Max(1, c.Qi("PageSize", 20)), page = Math.Max(1, c.Qi("PageNumber", 1));
        bool allCountry = c.Qb("allCountry"), premiumFirst = c.Qb("Premium", true);
        var categories = c.Ql("Categorie");
        var nodes = categories.Select(Category).OfType<JsonObject>().Select(x => x.S("node")!).ToList();
        var features = c.Ql("Features");
        bool bySchedule = features.Count > 0 || day != 0 || startSec != 0 || endSec != 0;
        var favorites = userId is Guid u ? User(u)?.Arr("favorites").Select(x => x!.ToString()).ToHashSet() : null;
        var hits = Entities
            .Select(e => (e, acts: e.Arr("activities").Where(a => !a!.B("inactive")
                && (categories.Count == 0 || ActivityCategories(a!).Any(x => nodes.Any(n => x.S("node")!.StartsWith(n))))
                && (!bySchedule || a!.Arr("schedulesGroup").Any(g => !g!.B("inactive") && GroupMatches(g, features, day, startSec, endSec)))).ToList(),
                near: NearestAddress(e, lat, lng)))
            .Where(h => h.acts.Count > 0 && (allCountry || h.near.Km <= distance))
            .OrderByDescending(h => premiumFirst && h.e.B("premium")).ThenBy(h => h.near.Km).ToList();
        return hits.Skip((page - 1) * pageSize).Take(pageSize).Select(h => (JsonNode?)new JsonObject
        {
            ["entite"] = EntityView(h.e),
            ["address"] = (h.e.Arr("address").FirstOrDefault(a => a!.S("typeAddress") == "1") ?? h.near.Address)?.DeepClone(),
            ["activities"] = h.acts.Select(a => (JsonNode?)ActivityView(a!)).ToArr(),
            ["categories"] = h.acts.SelectMany(a => ActivityCategories(a!)).DistinctBy(x => x.S("id")).Select(x => (JsonNode?)CategoryFlat(x)).ToArr(),
            ["logo"] = h.e.Arr("media").FirstOrDefault(m => m!.S("typeMedia") == "2") is JsonNode m ? m.Clone().Set("idEntite", h.e.S("id")) : null,
            ["totalResult"] = hits.Count,
            ["pageNumber"] = page,
            ["pageSize"] = pageSize,
            ["address_Distance"] = Math.Round(h.near.Km, 2),
            ["premium"] = h.e.B("premium"),
            ["favorite"] = favorites?.Contains(h.e.S("id")!) == true,
        }).ToArr();
    }
}
