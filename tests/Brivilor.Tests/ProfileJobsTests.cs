/*
 * Each test walks the app as the seeded user through account jobs reached from the bottom tabs:
 * memberships, notifications, profile and photo, password, favourite activities, addresses, family
 * members, contact and partner invitation, and the settings tools. Every test opens its own
 * session with AppSession.SignedIn and disposes it at the end. Each step is driven with a Do
 * command, and its result is checked against the returned screen text, the ServerLog, or the
 * notification and intent listings. The Jobs collection makes xUnit run these tests one at a time
 * alongside any other class in that collection.
 */
using Xunit;
namespace Brivilor.Tests;

/// <summary>
/// The account jobs of the settings tab, memberships and notifications, walked on the device as the
/// seeded user.
/// </summary>
[Collection("Jobs")]
public class ProfileJobsTests
{
    [Fact]
    public void Memberships_are_listed_opened_added_with_a_code_for_oneself_or_a_new_member_and_deleted()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showFavorites");
        Assert.Contains("Adhérent: Léo Martin", app.Do("tap bntShowAdhesions"));
        Assert.Contains("fl_name FontTextView \"AS Annecy Football\"", app.Do("item listView 0"));
        app.Do("back");

        app.Do("tap btnAddAdhesion");
        Assert.Contains("error \"Valeur incorrecte\"", app.Do("type txbCode ABCD!-EFGHI"));
        Assert.DoesNotContain("/adherent/invite", app.ServerLog);
        Assert.Contains("\"Tennis Club du Lac\"", app.Do("type txbCode TENIS2026C"));
        app.Do("tap btnForCurrentUser");
        Assert.Contains("Adhérent: Claire Martin", app.Do("tap btnOk"));

        app.Do("tap btnAddAdhesion");
        app.Do("type txbCode PIANO-00P01");
        app.Do("tap btnForFamilyMember");
        app.Do("tap txbUsername");
        // Picking the new-member entry in the member dialog opens the family member editor. After
        // saving it, that editor returns the new name into txbUsername.
        Assert.Contains("activity: EditFamilyMemberInfoActivity", app.Do("dialog * Un nouveau membre *"));
        app.Do("type et_family_member_firstname Emma");
        app.Do("type et_family_member_lastname Martin");
        app.Do("tap et_family_member_birthdate");
        // The date dialog is answered in the yyyy-MM-dd form that DatePickerDialog lists as its
        // choice.
        app.Do("dialog 2018-05-20");
        Assert.Contains("txbUsername FontEditText \"Emma Martin\"", app.Do("tap btn_family_member_save"));
        var screen = app.Do("tap btnOk");
        Assert.Contains("Adhérent: Emma Martin", screen);
        Assert.Contains("Mes adhésions (3)", screen);

        app.Do("tap buttonDelete");
        // The confirmation dialog is answered by its button label. AlertDialog.Answer compares
        // button labels without regard to case.
        Assert.Contains("Mes adhésions (2)", app.Do("dialog Supprimer"));
    }

    [Fact]
    public void Notifications_are_marked_read_and_unread_open_their_partner_and_a_push_opens_the_tab()
    {
        using var app = AppSession.SignedIn();
        Assert.Contains("lblNotifCount FontTextView \"2\"", app.Screen);
        Assert.Contains("listview ListView (3 rows)", app.Do("tap showNotifications"));
        Assert.Contains("lblNotifCount FontTextView \"1\"", app.Do("tap notifitem_toggle_read_button"));
        // The badge is mirrored as a notification with no title or text. Notification.ToString
        // then gives "[channel] " + "" + ": " + "" + " (1)", which is where the two spaces before
        // (1) come from.
        Assert.Contains("[brivilor_notification_count_channel] :  (1)", app.Do("notifications"));
        Assert.Contains("lblNotifCount FontTextView \"2\"", app.Do("tap notifitem_toggle_read_button"));
        var screen = app.Do("tap btnReadAll");
        Assert.DoesNotContain("lblNotifCount", screen);
        Assert.Contains("btnReadAll FontButton \"\" (disabled)", screen);
        Assert.Contains("fl_name FontTextView \"AS Annecy Football\"", app.Do("item listview 0"));
        app.Do("back");

        app.Do("tap showSearch");
        // The push arrives while another tab is shown. Tapping it must land on
        // NotificationsFragment rather than the current tab.
        app.Do("push 40000000-0000-0000-0000-000000000001 Nouveau tournoi");
        Assert.Contains("Nouveau tournoi", app.Do("notifications"));
        Assert.Contains("fragments: NotificationsFragment", app.Do("notification"));
    }

    [Fact]
    public void The_profile_is_validated_saved_and_its_photo_changed_from_the_camera_or_the_gallery()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        Assert.Contains("civility_edittext FontEditText \"Madame\"", app.Do("tap itemAccountInfo"));
        // Typing with no text clears the field, so saving reports it as required. The trailing
        // space in "/AccountManagement/Update " keeps UpdateAvatar lines from matching the
        // DoesNotContain check.
        app.Do("type lastname_edittext");
        Assert.Contains("error \"Le champ est requis\"", app.Do("tap change_password_button"));
        Assert.DoesNotContain("/AccountManagement/Update ", app.ServerLog);
        app.Do("type lastname_edittext Martin-Roux");
        Assert.Contains("txt_user_name FontTextView \"Claire Martin-Roux\"", app.Do("tap change_password_button"));

        // The same image file serves both the camera and the gallery answers that follow.
        app.Do("picture " + Path.Combine(AppSession.Root, "stubs", "Server", "placeholder.png"));
        app.Do("tap item_edit_picture");
        app.Do("dialog Prendre une photo");
        app.Do("tap item_edit_picture");
        app.Do("dialog Fichiers / Bibliothèque d'images");
        // Splitting on the log line yields one more piece than there are matches. Two uploads give
        // 3 pieces, and 3 - 1 = 2.
        Assert.Equal(2, app.ServerLog.Split("POST /AccountManagement/UpdateAvatar -> 200").Length - 1);
    }

    [Fact]
    public void The_password_is_changed_once_the_server_takes_the_old_one_and_the_next_log_in_takes_the_new_one()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        app.Do("tap itemAccountPassword");
        app.Do("type old_password_edittext Wrong1!x");
        app.Do("type password_edittext Nouveau9!");
        // A confirmation that differs from the new password is flagged while typing, before any
        // request is made.
        Assert.Contains("error \"Valeur incorrecte\"", app.Do("type password_confirmation_edittext Nouveau8!"));
        app.Do("type password_confirmation_edittext Nouveau9!");
        // A wrong old password gets a 400 from the server, and the screen stays on
        // UserPasswordFragment so it can be retyped.
        Assert.Contains("fragments: SettingsNavigationFragment, UserPasswordFragment", app.Do("tap change_password_button"));
        Assert.Contains("ChangePassword -> 400", app.ServerLog);
        app.Do("type old_password_edittext " + AppSession.Password);
        Assert.Contains("toast: Votre mot de passe a été modifié", app.Do("tap change_password_button"));

        app.Do("tap item_logout");
        // After the change, the session's original password is refused and the new one reaches
        // MainActivity.
        Assert.Contains("Login ou mot de passe incorrect", app.LogIn(AppSession.User, AppSession.Password));
        app.Do("type txbPassword Nouveau9!");
        Assert.Contains("activity: MainActivity", app.Do("tap btnConnect"));
    }

    [Fact]
    public void Favourite_activities_are_added_and_removed()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        // The list starts with one row. The item chosen from the category search is Football, and
        // the delete confirmation removes it again, leaving the other favourite.
        Assert.Contains("fragment_user_activities_listview FitListView (1 rows)", app.Do("tap itemActivities"));
        app.Do("tap fragment_user_activities_button_addcategory");
        app.Do("type txb_category_search Foot");
        Assert.Contains("name FontTextView \"Football\"", app.Do("item lv_categories 0"));
        app.Do("tap buttonDelete");
        var screen = app.Do("dialog Supprimer");
        Assert.DoesNotContain("Football", screen);
        Assert.Contains("name FontTextView \"Tennis\"", screen);
    }

    [Fact]
    public void Addresses_are_validated_added_edited_and_deleted()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        app.Do("tap itemAddresses");
        app.Do("tap fragment_user_addresses_button_addaddress");
        // Splitting on the required-field error gives 3 pieces, so two fields are reported when
        // the empty form is saved.
        Assert.Equal(3, app.Do("tap btn_address_save").Split("error \"Le champ est requis\"").Length);
        app.Do("type et_address_name Bureau");
        app.Do("type et_address_city Annecy");
        // A four-digit zip is rejected as incorrect, while the five-digit one is accepted.
        Assert.Contains("error \"Valeur incorrecte\"", app.Do("type et_address_zip 7400"));
        app.Do("type et_address_zip 74000");
        Assert.Contains("fragment_user_addresses_listview FitListView (2 rows)", app.Do("tap btn_address_save"));

        // Opening the first row edits the existing address in place: after saving, the list shows
        // the new name. One delete then brings the list from 2 rows to 1.
        app.Do("item fragment_user_addresses_listview 0");
        app.Do("type et_address_name Domicile");
        Assert.Contains("name FontTextView \"Domicile\"", app.Do("tap btn_address_save"));
        app.Do("tap buttonDelete");
        Assert.Contains("fragment_user_addresses_listview FitListView (1 rows)", app.Do("dialog Supprimer"));
    }

    [Fact]
    public void Family_members_are_added_edited_and_deleted_with_their_own_activities_and_addresses()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        app.Do("tap itemFamily");
        // The first family member gets an address, which is then deleted, leaving the member with
        // 0 address rows.
        app.Do("item user_family_list 0");
        app.Do("tap fragment_family_member_profil_button_addresse");
        app.Do("type et_address_name Ecole");
        app.Do("type et_address_city Annecy");
        Assert.Contains("name FontTextView \"Ecole\"", app.Do("tap btn_address_save"));
        app.Do("tap buttonDelete:1");
        Assert.Contains("fragment_family_member_profil_listview_addresses FitListView (0 rows)", app.Do("dialog Supprimer"));
        app.Do("back");

        app.Do("tap add_profil_button");
        // Saving an empty member form reports a required field. The date picked in the dialog
        // comes back as day/month/year in the Né le line.
        Assert.Contains("error \"Le champ est requis\"", app.Do("tap btn_family_member_save"));
        app.Do("type et_family_member_firstname Emma");
        app.Do("type et_family_member_lastname Martin");
        app.Do("tap et_family_member_birthdate");
        app.Do("dialog 2018-05-20");
        Assert.Contains("Né le 20/05/2018", app.Do("tap btn_family_member_save"));
        app.Do("tap fragment_family_member_profil_button_edit");
        app.Do("type et_family_member_firstname Emmy");
        Assert.Contains("\"Emmy Martin\"", app.Do("tap btn_family_member_save"));
        app.Do("tap fragment_family_member_profil_button_addactivity");
        app.Do("type txb_category_search Ten");
        Assert.Contains("name FontTextView \"Tennis\"", app.Do("item lv_categories 0"));
        // The added member shows on return as a second row. Deleting with the confirmation removes
        // the seeded member and keeps the edited one.
        Assert.Contains("user_family_list FitListView (2 rows)", app.Do("back"));
        app.Do("tap FamilyLigne_Delete:1");
        var screen = app.Do("dialog Supprimer");
        Assert.DoesNotContain("Léo Martin", screen);
        Assert.Contains("\"Emmy Martin\"", screen);
    }

    [Fact]
    public void Contact_and_partner_invitation_are_refused_while_a_field_is_empty_or_the_email_bad_then_sent()
    {
        using var app = AppSession.SignedIn();
        app.Do("tap showSettings");
        app.Do("tap item_contact");
        // Splitting gives 3 pieces, so two empty fields are reported. The subject is then picked
        // from a dialog list item by its label.
        Assert.Equal(3, app.Do("tap btSend").Split("error \"Le champ est requis\"").Length);
        app.Do("tap txbSubject");
        app.Do("dialog J'ai un problème technique");
        app.Do("type txbQuestion Bonjour, la carte ne s'affiche pas.");
        Assert.Contains("toast: Votre message a été envoyé !", app.Do("tap btSend"));
        Assert.Contains("message=\"Bonjour, la carte ne s'affiche pas.\"", app.ServerLog);
        app.Do("back");

        app.Do("tap item_invit_asso");
        app.Do("type txbAssoName Judo Club Annecy");
        app.Do("type txbMessage Venez nous rejoindre");
        app.Do("type txbAssoEmail judo-club");
        // A mail address without @ is refused before any InvitAsso request. The corrected one is
        // sent, and the mail appears in the server log.
        Assert.Contains("error \"Valeur incorrecte\"", app.Do("tap btnSubmit"));
        Assert.DoesNotContain("InvitAsso", app.ServerLog);
        app.Do("type txbAssoEmail judo@club.example");
        Assert.Contains("toast: Votre invitation a été envoyée !", app.Do("tap btnSubmit"));
        Assert.Contains("MAIL to=judo@club.example", app.ServerLog);
    }

    [Fact]
    public void Settings_open_the_legal_pages_show_debug_tools_send_logs_warn_offline_and_reset_the_app()
    {
        using var app = AppSession.SignedIn();
        // The debug link makes the settings tab show item_switch_env.
        app.Do("link https://app-links.example/debug");
        Assert.Contains("item_switch_env", app.Do("tap showSettings"));
        app.Do("tap item_cgu");
        app.Do("tap item_condition");
        app.Do("tap item_logs");
        // The legal pages and the log sharing leave the app as intents, checked in the intents
        // listing rather than on screen.
        var intents = app.Do("intents");
        Assert.Contains("VIEW https://www.app-site.example/info/conditions_generales_d_utilisation", intents);
        Assert.Contains("VIEW https://www.app-site.example/info/mention_legal", intents);
        Assert.Contains("intent: android.intent.action.SEND", intents);
        // Single makes the test fail unless exactly one log archive exists under the data folder,
        // and that archive must not be empty.
        Assert.True(new FileInfo(Directory.GetFiles(app.DataFolder, "logs*.zip", SearchOption.AllDirectories).Single()).Length > 0);

        // Going offline shows the toast and an empty notification list. Coming back online reloads
        // the 3 rows.
        Assert.Contains("toast: Une connexion internet est requise", app.Do("offline"));
        Assert.Contains("listview ListView (0 rows)", app.Do("tap showNotifications"));
        Assert.Contains("listview ListView (3 rows)", app.Do("online"));

        app.Do("tap showSettings");
        // Resetting returns to the login screen. The next log in goes to FirstLaunchActivity
        // instead of MainActivity.
        Assert.Contains("activity: LoginActivityBrivilor", app.Do("tap item_reset"));
        Assert.Contains("activity: FirstLaunchActivity", app.LogIn(AppSession.User, AppSession.Password));
    }
}
