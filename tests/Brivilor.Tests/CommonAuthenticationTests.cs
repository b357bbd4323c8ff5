/*
 * Tests the app's authentication service inside TestApp with the token endpoint faked. Each test
 * puts a function at /connect/token in TestApp.Http.Routes that reads the posted form and answers
 * with a token body only when the expected grant is sent, and with null otherwise. The access
 * tokens are JWTs built here with chosen claims and expiry and no signing key. The first test logs
 * in and then checks that the HTTP handler puts the stored token on a real request; the theory
 * hands CheckUser stored tokens of four kinds.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using Brivilor.Common.Services.Http;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Xunit;

namespace Brivilor.Tests;

/// <summary>
/// Tests in one xUnit collection run one after another, which keeps them from racing on the static
/// TestApp.Http routes.
/// </summary>
[Collection("App")]
public class CommonAuthenticationTests
{
    static readonly Guid UserId = Guid.NewGuid();

    /// <summary>
    /// A negative expiresIn gives a token that has already expired, as the expired case does with
    /// minus five minutes.
    /// </summary>
    static string Jwt(bool emailVerified, TimeSpan expiresIn) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(
        claims: new[] { new Claim("sub", UserId.ToString()), new Claim("email", "lea@example.org"), new Claim("email_verified", emailVerified ? "true" : "false"), new Claim("role", "user"), new Claim("given_name", "Léa") },
        expires: DateTime.UtcNow + expiresIn));

    static string TokenBody(string accessToken) =>
        JsonConvert.SerializeObject(new { access_token = accessToken, expires_in = 3600, token_type = "Bearer", refresh_token = "refresh-2", scope = "openid" });

    /// <summary>
    /// Parses the URL-encoded body into field names and decoded values.
    /// </summary>
    static async Task<Dictionary<string, string>> Form(HttpRequestMessage request) =>
        (await request.Content!.ReadAsStringAsync()).Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));

    [Fact]
    public async Task LoginGivesValidatedUserWithClaimsAndRequestsCarryItsToken()
    {
        var app = TestApp.Start();
        var token = Jwt(true, TimeSpan.FromHours(1));
        TestApp.Http.Routes["/connect/token"] = r =>
        {
            var form = Form(r).Result;
            return form["grant_type"] == "password" && form["client_id"] == "brivilor-mobile" && form["password"] == "Secret1!" ? TokenBody(token) : null;
        };
        var auth = app.ServiceProvider!.GetRequiredService<IAuthenticationService>();

        var login = await auth.Login("lea@example.org", "Secret1!");

        Assert.True(login.IsSuccessStatusCode);
        var user = Assert.IsType<User>(login.Content);
        Assert.Equal((UserId, "lea@example.org", "Léa", true), (user.Id, user.Login, user.GivenName, user.EmailConfirmed));
        Assert.Contains("user", user.Roles);
        Assert.True(app.IsAuthenticated);
        Assert.Equal(UserCheck.Validated, await auth.CheckUser());

        // A request that declares "Authorization: Bearer" leaves 006's handler with the token.
        using var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var received = listener.GetContextAsync();
        using var client = new HttpClient(new CustomHttpClientHandler());
        var sending = client.SendAsync(new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{port}/profile/FavoriteAssociations") { Headers = { { "Authorization", "Bearer" } } });
        var context = await received;
        // The listener sees the header as the handler sent it, so the bare Bearer must now carry
        // the login's token.
        Assert.Equal("Bearer " + token, context.Request.Headers["Authorization"]);
        // Closing the response lets the pending SendAsync finish, and it is awaited next.
        context.Response.Close();
        await sending;
    }

    [Theory]
    [InlineData("expired", UserCheck.Validated)]
    [InlineData("unverified", UserCheck.NotEmailValited)]
    [InlineData("unreadable", UserCheck.Error)]
    [InlineData("empty", UserCheck.NotRegistered)]
    public async Task CheckUserOfStoredToken(string kind, UserCheck expected)
    {
        var app = TestApp.Start();
        var refreshed = Jwt(true, TimeSpan.FromHours(1));
        TestApp.Http.Routes["/connect/token"] = r =>
        {
            var form = Form(r).Result;
            return form["grant_type"] == "refresh_token" && form["refresh_token"] == "refresh-1" ? TokenBody(refreshed) : null;
        };
        // Every case passes refresh-1, which the route accepts; the expired token shows that
        // CheckUser renews it and still gives Validated.
        var accessToken = kind switch
        {
            "expired" => Jwt(true, TimeSpan.FromMinutes(-5)),
            "unverified" => Jwt(false, TimeSpan.FromHours(1)),
            "unreadable" => "not-a-token",
            _ => string.Empty
        };
        var auth = app.ServiceProvider!.GetRequiredService<IAuthenticationService>();

        Assert.Equal(expected, await auth.CheckUser(accessToken, "refresh-1"));

        // The renewed token is stored under AccessToken in the preferences.
        if (kind == "expired")
            Assert.Equal(refreshed, app.PreferencesManager.GetValue<string>("AccessToken"));
    }
}
