using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
namespace Brivilor.Tests;

/// <summary>The account jobs from a fresh install: sign-in, registration, e-mail validation, lost password, blocked states, first launch, log out.</summary>
[Collection("Jobs")]
public class AccountJobsTests
{
    [Fact]
    public void Logging_in_checks_the_fields_shows_the_server_refusal_then_opens_the_main_screen()
    {
        using var app = new AppSession();
        app.Do("tap btnLogin");
        Assert.Contains("txbEmail FontEditText \"\" error \"Le champ est requis\"", app.Do("tap btnConnect"));
        // The empty field is caught before any request, so the server log holds no token request
        // yet.
        Assert.DoesNotContain("/connect/token", app.ServerLog);

        app.Do("type txbEmail " + AppSession.User);
        app.Do("type txbPassword wrong-password");
        // The same e-mail with a wrong password reaches the server, and its refusal is shown in
        // lblError.
        Assert.Contains("lblError FontTextView \"Login ou mot de passe incorrect\"", app.Do("tap btnConnect"));
        app.Do("type txbPassword " + AppSession.Password);
        Assert.Contains("activity: FirstLaunchActivity", app.Do("tap btnConnect"));
        // A first sign-in shows the tour; closing it opens the preferences screen, whose save
        // leads to the search.
        app.Do("tap closeButton");
        Assert.Contains("fragments: SearchResultsFragment", app.Do("tap btnSave"));
    }

    [Theory]
    [InlineData("btnLoginGoogle"), InlineData("btnLoginFacebook"), InlineData("btnLoginApple")]
    public void An_external_sign_in_comes_back_to_the_app_signed_in(string button)
    {
        using var app = new AppSession();
        app.Do("tap " + button);
        // The provider page redirects to the app's callback, which is handed to the device as an
        // opened link.
        Assert.Contains("activity: FirstLaunchActivity", app.Do("link " + Browse(LastIntent(app))));
    }

    [Fact]
    public void Registering_refuses_a_known_email_then_shows_the_success_page_from_which_the_mail_is_sent_again()
    {
        using var app = new AppSession();
        app.Do("tap btnRegister");
        app.Do("type txbEmail " + AppSession.User);
        app.Do("type txbFirstname Jean");
        app.Do("type txbLastname Neuf");
        app.Do("type txbPassword Secret12!");
        // The seeded user's address is already taken; only the e-mail is retyped next, and the
        // other fields keep their values.
        Assert.Contains("Un utilisateur existe déjà avec cet email", app.Do("tap btnRegister"));
        app.Do("type txbEmail jean.neuf@example.com");
        Assert.Contains("fragments: RegistrationSuccessFragment", app.Do("tap btnRegister"));

        // MailLink takes the last matching mail, so reading it before and after the resend
        // compares the first link with the new one.
        var firstLink = app.MailLink("jean.neuf@example.com");
        Assert.Contains("fragments: ResendValidationEmailFragment", app.Do("tap btnResendValidation"));
        // The first tap leaves the success page for the resend page; only the second tap sends the
        // mail again.
        Assert.Contains("toast: Un mail d'activation vous a été envoyé", app.Do("tap btnResendValidation"));
        Assert.NotEqual(firstLink, app.MailLink("jean.neuf@example.com"));
    }

    [Fact]
    public void The_validation_link_shows_the_success_page_and_lets_the_user_in_and_a_wrong_code_the_error_page()
    {
        using var app = new AppSession();
        var link = app.MailLink("paul.durand@example.com");
        // A trailing 0 spoils the code in the link, so validation fails.
        Assert.Contains("fragments: EmailValidationErrorFragment", app.Do("link " + link + "0"));
        app.Do("tap btnClose");
        Assert.Contains("fragments: EmailValidationSuccessFragment", app.Do("link " + link));
        app.Do("tap btnClose");
        // Once validated, the account signs in, unlike the held-back case further down.
        Assert.Contains("activity: FirstLaunchActivity", app.LogIn("paul.durand@example.com", "Brivilor2!"));
    }

    [Fact]
    public void A_lost_password_is_reset_through_the_mailed_link_and_the_new_one_logs_in()
    {
        using var app = new AppSession();
        app.Do("tap btnLogin");
        app.Do("tap btnLost");
        app.Do("type txbEmail " + AppSession.User);
        Assert.Contains("toast: Un mail de réinitialisation", app.Do("tap btnSendForgottenPasswordEmail"));

        Assert.Contains("activity: PasswordResetActivity", app.Do("link " + app.MailLink(AppSession.User)));
        app.Do("type txb_Password Nouveau1!");
        app.Do("type txb_Password_Confirmation Nouveau1!");
        Assert.Contains("toast: Votre mot de passe a été modifié", app.Do("tap btnSave"));
        Assert.Contains("activity: FirstLaunchActivity", app.LogIn(AppSession.User, "Nouveau1!"));
    }

    [Fact]
    public void A_pro_account_is_denied_and_logs_out_and_an_unvalidated_email_is_held_back()
    {
        using var app = new AppSession();
        Assert.Contains("activity: ProAccessDeniedActivity", app.LogIn("contact@as-annecy.example", "Brivilor3!"));
        Assert.Contains("fragments: WelcomeScreenFragment", app.Do("tap buttonLogout"));

        // The sign-in page signs in the account it is given (the person's choice on a provider's page).
        app.Do("tap btnLoginGoogle");
        var callback = Browse(LastIntent(app) + "&login_hint=paul.durand@example.com");
        // In this fresh session paul.durand's e-mail is not validated, so the app stops on the
        // validation-required page.
        Assert.Contains("activity: EmailValidationRequiredActivity", app.Do("link " + callback));
    }

    [Fact]
    public void The_first_launch_tour_pages_then_the_preferences_lead_to_the_search_and_neither_shows_again()
    {
        using var app = new AppSession();
        Assert.Contains("ViewPager (page 1 of 3)", app.LogIn(AppSession.User, AppSession.Password));
        Assert.Contains("ViewPager (page 2 of 3)", app.Do("swipe firstLaunchFragmentContainer 1"));
        Assert.Contains("ViewPager (page 3 of 3)", app.Do("swipe firstLaunchFragmentContainer 2"));
        Assert.Contains("activity: UserDefaultPreferences_Activity", app.Do("tap closeButton"));
        Assert.Contains("fragments: SearchResultsFragment", app.Do("tap btnSave"));

        // Restart keeps the data folder, so the start screen comes from the stored state: the main
        // screen with the search, and no tour.
        var next = app.Restart();
        Assert.Contains("activity: MainActivity", next);
        Assert.Contains("fragments: SearchResultsFragment", next);
    }

    [Fact]
    public void Logging_out_from_the_settings_forgets_the_user_and_the_token()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        Assert.Contains("activity: LoginActivityBrivilor", app.Do("tap item_logout"));
        var preferences = JsonNode.Parse(File.ReadAllText(Path.Combine(app.DataFolder, "preferences.json")))!;
        Assert.Null(preferences["AccessToken"]);
        Assert.False((bool)preferences["UserConnected"]!);
        Assert.Contains("activity: LoginActivityBrivilor", app.Restart());
    }

    /// <summary>
    /// Asks the device for its recorded intents and takes the URL of the last VIEW intent; Last
    /// throws if none was sent.
    /// </summary>
    static string LastIntent(AppSession app) =>
        Regex.Matches(app.Do("intents"), @"intent: android\.intent\.action\.VIEW (\S+)").Last().Groups[1].Value;

    /// <summary>The browser's part: opens the page and hands back where it redirects (the app's callback).</summary>
    static string Browse(string url)
    {
        // Redirects are not followed, so the first answer's Location, the callback, is what comes
        // back; GetValues throws if that header is missing, and Single throws if it repeats.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        return http.GetAsync(url).Result.Headers.GetValues("Location").Single();
    }
}
