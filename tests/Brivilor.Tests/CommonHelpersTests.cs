/*
 * Tests the shared Common layer against the single TestApp: the service wiring, flattening the
 * category tree with its cache, grouping features by type, and turning recurrence rules into
 * schedule rows. A test that fetches data first registers a JSON answer on TestApp.Http under the
 * REST path, then calls the code under test. The category route is removed once its first answer
 * has been read. The schedule route stays registered.
 */
using System.Text.Json;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Common.Services.GlobalApi;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brivilor.Tests;

/// <summary>
/// The "App" collection runs this class one test at a time with the other classes that use the
/// shared TestApp, because TestApp.Http.Routes is a single static dictionary.
/// </summary>
[Collection("App")]
public class CommonHelpersTests
{
    [Fact]
    public void ModuleJoinsRestClientsServicesAndViewModels()
    {
        var app = TestApp.Start();
        Assert.IsType<BrivilorViewModel>(app.ViewModel);
        // CreateViewModel returns the very instance held in app.ViewModel, so this view model is
        // expected to be one shared instance.
        Assert.Same(app.ViewModel, app.CreateViewModel<BrivilorViewModel>());
        // Module's RestService.For hands back the committed client.
        Assert.Equal("Refit.Implementation.Generated+BrivilorCommonServicesGlobalApiIRefitSearchService",
            app.ServiceProvider!.GetRequiredService<IRefitSearchService>().GetType().FullName);
        // A new search-criteria view model is expected to start at a distance of 20.
        Assert.Equal(20, app.CreateViewModel<Brivilor.Common.ViewModels.SearchCriteria.SearchCriteriaViewModel>().DistanceViewModel.Distance);
        Assert.NotNull(app.CreateViewModel<NotificationsViewModel>().CountViewModel);
    }

    [Fact]
    public async Task CategoryHelperFlattensTheTreeKeepingItsInstances()
    {
        TestApp.Start();
        var padel = new Categorie { Id = Guid.NewGuid(), Name = "Padel" };
        var tree = new[]
        {
            new Categorie { Id = Guid.NewGuid(), Name = "Sport", SubCategories = new()
            {
                new Categorie { Id = Guid.NewGuid(), Name = "Football" },
                new Categorie { Id = Guid.NewGuid(), Name = "Tennis", SubCategories = new() { padel } }
            } },
            new Categorie { Id = Guid.NewGuid(), Name = "Culture" }
        };
        // The tree is serialized with System.Text.Json, so the helper has to read these property
        // names.
        TestApp.Http.Routes["/public/Categories/GetAll"] = _ => JsonSerializer.Serialize(tree);

        var all = (await CategoryHelper.GetAllCategories()).ToList();

        // The order is depth-first, each parent before its children: Padel sits under Tennis, so
        // it comes before the second root, Culture.
        Assert.Equal(new[] { "Sport", "Football", "Tennis", "Padel", "Culture" }, all.Select(c => c.Name));
        // The flat list holds the tree's own node objects, not copies.
        Assert.Same(all[1], all[0].SubCategories[0]);
        Assert.Same(all[3], all[2].SubCategories[0]);
        TestApp.Http.Routes.TryRemove("/public/Categories/GetAll", out _);
        // With the route gone, the server would answer 400. Getting the same first instance back
        // shows that this second call is served from what the first call kept.
        Assert.Same(all[0], (await CategoryHelper.GetAllCategories()).First());
    }

    [Fact]
    public void ConvertToFeatureTpeGroupsFeaturesUnderTheirType()
    {
        var age = new FeaturesType { Id = Guid.NewGuid(), Value = "1", DisplayText = "Âge" };
        var level = new FeaturesType { Id = Guid.NewGuid(), Value = "2", DisplayText = "Niveau" };
        Feature F(FeaturesType type, string value) => new() { Id = Guid.NewGuid(), Value = value, FeaturesType = type };
        var groups = new[] { F(age, "6"), F(level, "Débutant"), F(age, "12") }.Select(f => new FeaturesGroups { Feature = f }).ToList();

        // The age type appears twice among the three groups.
        var types = FeaturesHelper.ConvertToFeatureTpe(groups);

        // Types come out in order of first appearance and with no duplicates, and each type keeps
        // its features in input order ("6" then "12").
        Assert.Equal(new[] { "1", "2" }, types.Select(t => t.Value));
        Assert.Equal(new[] { "6", "12" }, types[0].Features.Select(f => f.Value));
        Assert.Equal("Débutant", Assert.Single(types[1].Features).Value);
    }

    [Fact]
    public async Task ScheduleRowsFromRRules()
    {
        var app = TestApp.Start();
        // The rules start 30 days back, at 18:30.
        var start = DateTime.Today.AddDays(-30).AddHours(18).AddMinutes(30);
        var group = new SchedulesGroup
        {
            Id = Guid.NewGuid(),
            FeaturesGroups = new(),
            SchedulesRRULE = new()
            {
                new Schedule_RRULE { StartDate = start, Duration = 90, IsRecurring = true, RecurrencePattern = "FREQ=WEEKLY;BYDAY=MO,WE" },
                new Schedule_RRULE { StartDate = start, Duration = 60, IsRecurring = true, RecurrencePattern = "FREQ=DAILY" }
            }
        };
        // The endpoint answers this one group for any ids sent.
        TestApp.Http.Routes["/public/schedules/GetSchedulesByList"] = _ => JsonSerializer.Serialize(new[] { group });

        var response = await app.CreateViewModel<ScheduleViewModel>().GetByActivitieId(new[] { Guid.NewGuid() });

        var rows = Assert.Single(response.Content).SchedulesDetail;
        // The weekly rule gives a single row that carries its French description, not expanded
        // dates.
        Assert.Equal("toutes les semaines le lundi et le mercredi", rows[0].Text);
        Assert.Equal((start, 90), (rows[0].DateStart, rows[0].Duration));
        var daily = rows.Skip(1).ToList();
        // The daily rule is expanded into 14 rows.
        Assert.Equal(14, daily.Count);
        // Every expanded row keeps the rule's 18:30 start and 60-minute duration and has no text.
        Assert.All(daily, r => Assert.Equal((new TimeSpan(18, 30, 0), 60, null as string), (r.DateStart.TimeOfDay, r.Duration, r.Text)));
        // The 14 dates are consecutive days, and the first lies between now and a day ahead, so
        // occurrences in the past are dropped.
        Assert.Equal(Enumerable.Range(0, 14).Select(i => daily[0].DateStart.Date.AddDays(i)), daily.Select(r => r.DateStart.Date));
        Assert.InRange(daily[0].DateStart, DateTime.Now, DateTime.Now.AddDays(1));
    }
}
