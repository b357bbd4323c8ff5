// Stands in for the app's backend: the authentication server (OAuth2 token endpoint with HS256 JWTs,
// userinfo, registration, e-mail validation, password reset, account management) and the external
// sign-in providers (Google, Facebook, Apple) as plain sign-in pages for the seeded user.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Issues access tokens as HS256-signed JWTs under a random key made once per process, so tokens
/// from an earlier run fail as "invalid token". Refresh tokens, one-time e-mail codes and Apple
/// sign-in codes live only in static dictionaries and are lost on restart. IssueTokens builds the
/// claims from the user's JSON, signs them and records a refresh token that the token endpoint
/// removes when it is used, so each refresh token works once. Bearer, run by the request
/// middleware, checks the signature and expiry and looks up the subject in Store. Mail drops any
/// earlier code for the same user and purpose, so only the latest link works, and UseCode consumes
/// a code only when its purpose and userId match. Map registers the endpoints and mails a
/// confirmation code to every seeded user not yet verified; Me reads Items["user"], so it belongs
/// only behind the signedIn group.
/// </summary>
static class Auth
{
    static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
    static readonly Dictionary<string, (Guid User, DateTime Expires, string Idp)> RefreshTokens = new();
    static readonly Dictionary<string, (Guid User, string Purpose)> Codes = new();
    static readonly Dictionary<string, Guid> AppleCodes = new();
    public static int AccessLifetime = 3600, RefreshDays = 30;
    public static string ClientId = "brivilor-mobile", DeepLinkBase = "https://app-links.example";

    static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    static byte[] UnB64(string s) => Convert.FromBase64String(s.Replace('-', '+').Replace('_', '/').PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
    static string Random() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    // Claims the app reads from the access token (and from /connect/userinfo).
    public static JsonObject Claims(JsonObject u, string idp) => Compact(new()
    {
        ["sub"] = u.S("id"), ["email"] = u.S("email"), ["email_verified"] = u.B("emailVerified"),
        ["given_name"] = u.S("givenName"), ["family_name"] = u.S("familyName"), ["name"] = $"{u.S("givenName")} {u.S("familyName")}".Trim(),
        ["role"] = u.Arr("roles").DeepClone(), ["amr"] = new JsonArray(idp == "local" ? "pwd" : "external"), ["idp"] = idp,
        ["gender"] = u.S("gender"), ["birthdate"] = u.S("birthdate"), ["phone_number"] = u.S("phoneNumber"), ["phone_number_verified"] = false,
        ["picture"] = u.S("picture"),
    });
    static JsonObject Compact(JsonObject o)
    {
        foreach (var k in o.Where(p => p.Value is null).Select(p => p.Key).ToList()) o.Remove(k);
        return o;
    }

    public static JsonObject IssueTokens(JsonObject u, string idp)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var payload = Claims(u, idp).Set("iat", now).Set("nbf", now).Set("exp", now + AccessLifetime).Set("client_id", ClientId);
        var head = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")) + "." + B64(Encoding.UTF8.GetBytes(payload.ToJsonString()));
        var jwt = head + "." + B64(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(head)));
        var refresh = Random();
        RefreshTokens[refresh] = (u.G("id"), DateTime.UtcNow.AddDays(RefreshDays), idp);
        return new JsonObject { ["access_token"] = jwt, ["expires_in"] = AccessLifetime, ["token_type"] = "Bearer", ["refresh_token"] = refresh, ["scope"] = "openid profile email offline_access" };
    }

    // The bearer's user: null for no token or a bare "Bearer"; throws for a forged or expired token.
    public static JsonObject? Bearer(HttpContext c)
    {
        var header = c.Request.Headers.Authorization.ToString();
        var token = header.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase) ? header[6..].Trim() : "";
        if (token.Length == 0) return null;
        var parts = token.Split('.');
        JsonNode payload;
        try
        {
            if (parts.Length != 3 || !CryptographicOperations.FixedTimeEquals(UnB64(parts[2]), HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(parts[0] + "." + parts[1]))))
                throw new FormatException();
            payload = JsonNode.Parse(UnB64(parts[1]))!;
        }
        catch (FormatException) { throw new UnauthorizedAccessException("invalid token"); }
        if ((long)payload["exp"]! < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) throw new UnauthorizedAccessException("expired token");
        c.Items["idp"] = payload.S("idp");
        return Store.User(payload.G("sub")) ?? throw new UnauthorizedAccessException("unknown user");
    }

    static IResult Error(string message, int status = 400) => Results.Json(new JsonObject { ["error"] = true, ["message"] = message }, statusCode: status);
    static IResult OAuthError(string error, string description) => Results.Json(new JsonObject { ["error"] = error, ["error_description"] = description }, statusCode: 400);

    // Mails are written to the console with the link in the app's deep-link form.
    public static void Mail(JsonObject u, string purpose)
    {
        var code = Random();
        foreach (var k in Codes.Where(x => x.Value == (u.G("id"), purpose)).Select(x => x.Key).ToList()) Codes.Remove(k);
        Codes[code] = (u.G("id"), purpose);
        var (subject, path) = purpose == "confirm" ? ("Validez votre adresse e-mail", "confirmemail") : ("Réinitialisez votre mot de passe", "lostpassword");
        Console.WriteLine($"MAIL to={u.S("email")} subject=\"{subject}\" link={DeepLinkBase}/{path}?userId={u.S("id")}&code={code}");
    }
    static JsonObject? UseCode(HttpContext c, string purpose)
    {
        var code = c.Q("code") ?? "";
        if (!Codes.TryGetValue(code, out var entry) || entry.Purpose != purpose || entry.User != c.Qg("userId")) return null;
        Codes.Remove(code);
        return Store.User(entry.User);
    }
    static string Password(JsonObject u) => u.S("password") ?? "";

    public static void Map(WebApplication app, RouteGroupBuilder signedIn)
    {
        foreach (var u in Store.Users.Where(u => !u.B("emailVerified"))) Mail(u, "confirm");

        app.MapPost("/connect/token", async (HttpContext c) =>
        {
            var form = await c.Request.ReadFormAsync();
            if (form["client_id"] != ClientId) return OAuthError("invalid_client", "unknown client_id");
            if (form["grant_type"] == "password")
            {
                var u = Store.UserByEmail(form["username"]);
                return u != null && Password(u) == form["password"] ? Results.Json(IssueTokens(u, "local")) : OAuthError("invalid_grant", "invalid_username_or_password");
            }
            if (form["grant_type"] == "refresh_token")
            {
                var token = form["refresh_token"].ToString();
                if (!RefreshTokens.Remove(token, out var r) || r.Expires < DateTime.UtcNow || Store.User(r.User) is not JsonObject ru)
                    return OAuthError("invalid_grant", "invalid_refresh_token");
                return Results.Json(IssueTokens(ru, r.Idp));
            }
            return OAuthError("unsupported_grant_type", "grant_type must be password or refresh_token");
        });
        signedIn.MapGet("/connect/userinfo", (HttpContext c) => Results.Json(Claims(Me(c), (string)c.Items["idp"]!)));

        app.MapGet("/Registration/IfExist", (HttpContext c) => Store.UserByEmail(c.Q("email")) != null);
        app.MapPost("/Registration/Internal", (JsonObject body) =>
        {
            var email = body.S("userName")?.Trim();
            if (string.IsNullOrEmpty(email) || !email.Contains('@')) return Error("Adresse e-mail invalide");
            if (Store.UserByEmail(email) != null) return Error("Un utilisateur existe déjà avec cet email", 409);
            var password = body.S("password") ?? "";
            if (password.Length < 6 || body["confirmPassword"] != null && body.S("confirmPassword") != password) return Error("Mot de passe invalide");
            var u = new JsonObject
            {
                ["id"] = Guid.NewGuid().ToString(), ["email"] = email, ["password"] = password, ["emailVerified"] = false,
                ["roles"] = body["roles"] is JsonArray r && r.Count > 0 ? r.DeepClone() : new JsonArray("user"),
                ["givenName"] = body.S("firstName"), ["familyName"] = body.S("lastName"),
            };
            Store.Users.Add(u);
            Mail(u, "confirm");
            return Results.Json(new JsonObject { ["id"] = u.S("id") });
        });
        signedIn.MapPost("/Registration/ResendCheckEmailAsync", (HttpContext c) =>
        {
            if (Me(c).B("emailVerified")) return Error("Adresse e-mail déjà validée");
            Mail(Me(c), "confirm");
            return Results.Ok(new JsonObject());
        });
        app.MapPost("/Registration/ConfirmEmail", (HttpContext c) =>
        {
            if (UseCode(c, "confirm") is not JsonObject u) return Error("Lien de validation invalide ou déjà utilisé");
            u["emailVerified"] = true;
            return Results.Ok(new JsonObject());
        });
        app.MapPost("/Registration/ForgottenPassword", (HttpContext c) =>
        {
            if (Store.UserByEmail(c.Q("userMail")) is not JsonObject u) return Error("Utilisateur inconnu", 404);
            Mail(u, "reset");
            return Results.Ok(new JsonObject());
        });
        app.MapPost("/Registration/ResetPassword", (HttpContext c, JsonNode body) =>
        {
            var password = body.GetValueKind() == JsonValueKind.String ? body.ToString() : body.S("newPassword") ?? "";
            if (password.Length < 6) return Error("Mot de passe invalide");
            if (UseCode(c, "reset") is not JsonObject u) return Error("Lien de réinitialisation invalide ou déjà utilisé");
            u["password"] = password;
            return Results.Ok(new JsonObject());
        });

        signedIn.MapPost("/AccountManagement/Update", (HttpContext c, JsonObject body) =>
        {
            var u = Me(c);
            var email = body.S("userEmail")?.Trim();
            if (!string.IsNullOrEmpty(email) && !string.Equals(email, u.S("email"), StringComparison.OrdinalIgnoreCase))
            {
                if (Store.UserByEmail(email) != null) return Error("Un utilisateur existe déjà avec cet email", 409);
                u["email"] = email;
                u["emailVerified"] = false;
                Mail(u, "confirm");
            }
            foreach (var (from, to) in new[] { ("gender", "gender"), ("firstName", "givenName"), ("lastName", "familyName"), ("phoneNumber", "phoneNumber"), ("birthDate", "birthdate") })
                if (body[from] != null) u[to] = body.S(from);
            if (Store.Profile(u.G("id")) is JsonObject p)
                p.Set("firstName", u.S("givenName")).Set("lastName", u.S("familyName")).Set("birthday", u.S("birthdate"));
            return Results.Json(Claims(u, (string)c.Items["idp"]!));
        });
        signedIn.MapPost("/AccountManagement/ChangePassword", (HttpContext c, JsonObject body) =>
        {
            var u = Me(c);
            if (body.S("oldPassword") != Password(u)) return Error("Ancien mot de passe incorrect");
            var password = body.S("newPassword") ?? "";
            if (password.Length < 6 || body["confirmPassword"] != null && body.S("confirmPassword") != password) return Error("Mot de passe invalide");
            u["password"] = password;
            return Results.Json(new JsonObject { ["succeeded"] = true });
        });
        signedIn.MapPost("/AccountManagement/UpdateAvatar", (HttpContext c, JsonNode body) =>
        {
            if (!Guid.TryParse(body.ToString(), out var id) || !Store.Media.ContainsKey(id)) return Error("Image inconnue", 404);
            Me(c)["picture"] = id.ToString();
            return Results.Json(new JsonObject { ["picture"] = id.ToString() });
        });

        // External sign-in: the provider's page signs in the seeded user (or login_hint) and sends the
        // browser back to the app's redirect_uri, with tokens (Google, Facebook) or an Apple code
        // that the app posts to /SigninMobile/appleBack.
        app.MapGet("/signin/{provider}", (string provider, HttpContext c) =>
        {
            var idp = provider.ToLowerInvariant();
            var redirect = c.Q("redirect_uri");
            if (idp is not ("google" or "facebook" or "apple")) return Results.NotFound($"Unknown provider {provider}");
            if (string.IsNullOrEmpty(redirect)) return Results.BadRequest("redirect_uri is required");
            var u = Store.UserByEmail(c.Q("login_hint") ?? Store.Seed.S("externalUser"));
            if (u == null) return Results.BadRequest("unknown user");
            var query = new Dictionary<string, string?>();
            if (idp == "apple")
            {
                var code = Random();
                AppleCodes[code] = u.G("id");
                query["code"] = code;
                query["user"] = new JsonObject { ["email"] = u.S("email"), ["name"] = new JsonObject { ["firstName"] = u.S("givenName"), ["lastName"] = u.S("familyName") } }.ToJsonString();
            }
            else
            {
                var tokens = IssueTokens(u, idp);
                foreach (var k in new[] { "access_token", "refresh_token", "expires_in", "token_type" }) query[k] = tokens.S(k);
            }
            if (c.Q("state") is string state) query["state"] = state;
            return Results.Redirect(Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(redirect, query));
        });
        app.MapPost("/SigninMobile/appleBack", async (HttpContext c) =>
        {
            var form = await c.Request.ReadFormAsync();
            if (!AppleCodes.Remove(form["code"].ToString(), out var id) || Store.User(id) is not JsonObject u) return Error("Code Apple invalide ou expiré");
            return Results.Json(IssueTokens(u, "apple"));
        });
    }

    public static JsonObject Me(HttpContext c) => (JsonObject)c.Items["user"]!;
}
