/*
 * End-to-end search jobs that drive a running app session with text commands and assert on the
 * screen dump each command returns and on the server log. Each test starts a signed-in session
 * with a GPS position at Annecy and chooses a place through Pick. It then walks filters, the
 * results list and map, the place detail and favourites. Nth turns visible text into the index
 * that commands like "tap id:n" and "item" need. The "Jobs" collection runs these tests one at a
 * time with StartTests.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
namespace Brivilor.Tests;

/// <summary>The search jobs, from the start: where to search, filters, results list and map, place detail, favourites.</summary>
[Collection("Jobs")]
public class SearchJobsTests
{
    /// <summary>
    /// Latitude and longitude passed with "--gps".
    /// </summary>
    const string Annecy = "45.899,6.129";

    /// <summary>Which shown view with this id (for "tap id:n") or which list row holds the text.</summary>
    static int Nth(string screen, string id, string text) =>
        screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(id + " ")).ToList().FindIndex(l => l.Contains(text));

    /// <summary>Opens the place picker (typing into it, or nothing) and picks the row that holds the text.</summary>
    static string Pick(AppSession app, string? typed, string row)
    {
        // A null typed text gives "type txb_search " with nothing after it, which opens the picker
        // without a query.
        var screen = app.Do("type txb_search " + typed);
        // Nth gives -1 when no row holds the text, and that -1 is sent as the row index.
        return app.Do($"item lv_locations {Nth(screen, "lblTitle", row)}");
    }

    [Fact]
    public void Where_to_search_the_position_refused_a_typed_place_and_a_saved_address()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        // With the location permission denied, choosing "Ma position" shows a toast.
        app.Do("deny android.permission.ACCESS_FINE_LOCATION");
        Assert.Contains("toast: Merci d'autoriser la géolocalisation", Pick(app, null, "Ma position"));

        // Typing "Lyo" offers Lyon, and choosing it gives 21 results.
        Assert.Contains("lbl_nb_results FontTextView \"21 résultats\"", Pick(app, "Lyo", "Lyon, 69001, France"));
        // The search is sent with Lyon's coordinates.
        Assert.Contains("GetPage?startLocLattitude=45.764&startLocLong=4.8357", app.ServerLog);

        // The saved address "Maison" fills the search box and limits the results to 5.
        var home = Pick(app, null, "Maison");
        Assert.Contains("txb_search FontEditText \"4 rue Royale, 74000, Annecy\"", home);
        Assert.Contains("lbl_nb_results FontTextView \"5 résultats\"", home);
    }

    [Fact]
    public void Filters_whole_country_category_distance_features_day_and_hours_drive_the_results()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        Pick(app, null, "Ma position");
        app.Do("tap btn_filters");
        app.Do("type txb_category_search Nat");
        app.Do("item lv_categories 0");
        // Turns the whole-country switch on, so the search is no longer limited by distance.
        app.Do("tap switch_allcountry");
        var country = app.Do("tap btn_apply");
        Assert.Contains("lbl_nb_results FontTextView \"1 résultat\"", country);
        // The single result across the country is in Lyon.
        Assert.Contains("\"Lyon Natation\"", country);

        var filters = app.Do("tap btn_filters");
        app.Do("type txb_category_search Foot");
        app.Do("item lv_categories 0");
        // Turns the whole-country switch back off, which the allCountry=False in the logged query
        // confirms.
        app.Do("tap switch_allcountry");
        app.Do("seek seekbar_distance 5");
        app.Do($"tap featureTitle:{Nth(filters, "featureTitle", "Enfants")}");
        // Scrolls the features list to its end so the day entries are shown. Nth then reads that
        // later screen.
        var days = app.Do("end recyclerview_features");
        app.Do($"tap featureTitle:{Nth(days, "featureTitle", "Mercredi")}");
        app.Do("tap startHour");
        app.Do("dialog 13:00");
        app.Do("tap endHour");
        app.Do("dialog 16:00");
        var results = app.Do("tap btn_apply");
        // The criteria badge reads 3 after these choices.
        Assert.Contains("lbl_criteria_badge FontTextView \"3\"", results);
        Assert.Contains("lbl_nb_results FontTextView \"1 résultat\"", results);
        Assert.Contains("\"AS Annecy Football\"", results);
        // The hours are sent in seconds: 13:00 is 13×3600 = 46800 and 16:00 is 57600. Wednesday is
        // sent as ScheduleDay=3. The feature list is URL-encoded, %5B for "[" and %27 for the
        // quote.
        Assert.Contains("Features=%5B%27fe000000-0000-0000-0000-000000000011%27%5D&ScheduleDay=3&ScheduleStartTime=46800&ScheduleEndTime=57600&distance=5&allCountry=False", app.ServerLog);

        // Only the end hour changes: the 14:00-15:30 training no longer fits.
        app.Do("tap btn_filters");
        app.Do("end recyclerview_features");
        app.Do("tap endHour");
        app.Do("dialog 15:00");
        Assert.DoesNotContain("\"AS Annecy Football\"", app.Do("tap btn_apply"));
        // 15:00 is 15×3600 = 54000 seconds.
        Assert.Contains("ScheduleStartTime=46800&ScheduleEndTime=54000", app.ServerLog);
    }

    [Fact]
    public void Results_list_nearest_first_favourite_itinerary_invitation_and_the_next_page()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        var list = Pick(app, null, "Ma position");
        // Captures distances such as "1,2km", written with a comma, and parses them with the comma
        // turned into a point.
        var km = Regex.Matches(list, @"SearchResult_Distance FontTextView "".*?(\d+,\d)km""")
            .Select(m => double.Parse(m.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture)).ToList();
        Assert.Equal(5, km.Count);
        // The distances are already in ascending order, nearest first.
        Assert.Equal(km.Order(), km);

        app.Do("tap SearchResult_ViewFavorite:1");
        // Row 1's favourite button posts that partner's id.
        Assert.Contains("POST /profile/FavoriteAssociation/e0000000-0000-0000-0000-000000000004", app.ServerLog);

        var itinerary = app.Do("tap SearchResult_Itinary:0");
        // The itinerary screen lists four options, each with a time in minutes and 1,2 km.
        Assert.Equal(4, Regex.Matches(itinerary, @"titleFontTextView FontTextView ""\d+ min \(1,2 km\)""").Count);
        app.Do("back");
        Assert.Contains("txbAssoEmail", app.Do("tap SearchResult_InvitAsso_Add"));
        app.Do("tap closeButton");

        Assert.Contains("lv_activities RecyclerView (23 rows)", Pick(app, "Lyo", "Lyon, 69001, France"));
        // Scrolling to the end of the Lyon list adds one row and requests page 2 with a page size
        // of 20.
        Assert.Contains("lv_activities RecyclerView (24 rows)", app.Do("end lv_activities"));
        Assert.Contains("&PageSize=20&PageNumber=2", app.ServerLog);
    }

    [Fact]
    public void Results_map_has_a_marker_per_partner_whose_card_opens_the_detail()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        Pick(app, null, "Ma position");
        app.Do("tap btn_show_map");
        // Marker 0 is the search position; a tapped marker is drawn again last, so marker 1 walks the partners.
        var names = Enumerable.Range(0, 5).Select(_ => Regex.Match(app.Do("marker 1"), @"LblMapDetailTitle FontTextView ""(.*)""").Groups[1].Value);
        // Five taps on marker 1 reach each partner once, in this order.
        Assert.Equal(["AS Annecy Football", "Cirque des Aravis", "Tennis Club du Lac", "Conservatoire de Seynod", "Atelier Cuisine Gourmande"], names);
        // There are only the position marker and five partner markers, so marker 6 answers with an
        // error.
        Assert.Contains("ERROR", app.Do("marker 6"));
        // The card opens the detail of the partner tapped last.
        Assert.Contains("fl_name FontTextView \"Atelier Cuisine Gourmande\"", app.Do("tap ViewMapDetail"));
    }

    [Fact]
    public void Place_detail_information_schedules_offers_photos_news_hours_and_contact()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        Pick(app, null, "Ma position");
        var detail = app.Do("item lv_activities 0");
        Assert.Contains("fl_name FontTextView \"AS Annecy Football\"", detail);
        app.Do("tap fbWebsite");
        app.Do("tap fl_activities");
        var intents = app.Do("intents");
        Assert.Contains("https://as-annecy.example", intents);
        // Tapping the activities link opens the map app with a geo URI at the club's coordinates.
        Assert.Contains("geo:0,0?q=45.9075,6.1185", intents);

        // One Football header (both activities are football), then its two schedule groups.
        Assert.Contains("recyclerView RecyclerView (3 rows)", detail);
        // Row 1 is the first schedule group under the header. Opening it shows its description.
        Assert.Contains("toutes les semaines le mercredi", app.Do("item recyclerView 1"));
        app.Do("tap buttonBack");
        Assert.Contains("offeritem_price FontTextView \"120 €\"", detail);
        // "recyclerView:1" is the second view with this id, the photos. Its first item opens the
        // gallery.
        Assert.Contains("activity: GalleryActivity", app.Do("item recyclerView:1 0"));
        app.Do("tap btn_gallery_back");
        Assert.Contains("newsitem_title FontTextView \"Tournoi de Noël\"", detail);
        // Opening hours show a morning range and an afternoon range on one line.
        Assert.Matches(@"open_hours_day_item_hours_label FontTextView ""09h.*12h \| 14h.*19h""", detail);

        Assert.Contains("error \"Le champ est requis\"", app.Do("tap btnContactSend"));
        // An empty message is refused before any request is made.
        Assert.DoesNotContain("ContactAsso", app.ServerLog);
        app.Do("type txbContact Reste-t-il des places en U11 ?");
        Assert.Contains("toast: Votre message a été envoyé !", app.Do("tap btnContactSend"));
        // The mail goes from the signed-in user's address to the club's address.
        Assert.Contains("MAIL to=contact@as-annecy.example from=claire.martin@example.com", app.ServerLog);
    }

    [Fact]
    public void Favourites_set_from_the_list_the_map_and_the_detail_show_in_Clubs_and_leave_when_unset()
    {
        using var app = AppSession.SignedIn("--gps", Annecy);
        Pick(app, null, "Ma position");
        // One favourite is already set when the session starts.
        Assert.Contains("\"Mes favoris (1)\"", app.Do("tap showFavorites"));
        app.Do("tap showSearch");
        app.Do("tap SearchResult_ViewFavorite:1");
        app.Do("tap btn_show_map");
        app.Do("marker 1");
        app.Do("marker 1");
        // Each tapped marker is drawn again last, so the third tap on marker 1 reaches the third
        // partner.
        Assert.Contains("\"Tennis Club du Lac\"", app.Do("marker 1"));
        app.Do("tap BtnMapDetailFavorite");
        app.Do("tap btn_show_list");
        Assert.Contains("\"Conservatoire de Seynod\"", app.Do("item lv_activities 3"));
        app.Do("tap fbFavorite");
        app.Do("tap btnCloseDetail");
        var clubs = app.Do("tap showFavorites");
        Assert.Contains("\"Mes favoris (4)\"", clubs);
        // All four favourites set from the list, the map and the detail are listed.
        Assert.Equal(4, new[] { "AS Annecy Football", "Cirque des Aravis", "Tennis Club du Lac", "Conservatoire de Seynod" }.Count(clubs.Contains));

        app.Do("tap showSearch");
        // Tapping row 1 again unsets the favourite set earlier, Cirque des Aravis.
        app.Do("tap SearchResult_ViewFavorite:1");
        clubs = app.Do("tap showFavorites");
        Assert.Contains("\"Mes favoris (3)\"", clubs);
        Assert.DoesNotContain("Cirque des Aravis", clubs);
    }
}
