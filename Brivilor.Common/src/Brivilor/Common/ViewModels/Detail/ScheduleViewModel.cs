/*
 * Loads the schedules for an entity's activities and reshapes them for display. GetForEntite
 * serves them from the "DETAIL_PAGE" cache under the key SCHEDULES_{id}, and goes past the cache
 * when told to or when Initialize asked for a reload. GetByActivitieId fetches the schedule
 * groups, collapses each group's age features into one synthetic feature that carries the
 * formatted age text, and turns every schedule rule into SchedulesDetail entries. A weekly rule
 * becomes a single described entry, another recurring rule becomes its occurrences over the next
 * fourteen days, and a one-off schedule is copied as is.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Helpers;
using Brivilor.RRule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Brivilor.Core.ViewModels;
using Brivilor.Common.Helpers;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Models;

namespace Brivilor.Common.ViewModels.Detail
{
    public class ScheduleViewModel : BaseViewModel
    {
        private readonly IRefitScheduleService _scheduleService;

        public Guid EntiteId { get; set; }
        public ScheduleViewModel(IRefitScheduleService scheduleService)
        {
            _scheduleService = scheduleService;
        }

        /// <summary>
        /// A one-shot flag: Initialize sets it and the next GetForEntite uses it up.
        /// </summary>
        private bool _forceReload;
        public Task Initialize(Guid entiteId, bool forceReload)
        {
            _forceReload = forceReload;
            EntiteId = entiteId;
            return Task.CompletedTask;
        }

        public async Task<List<SchedulesGroup>> GetForEntite(Entite entite, bool forceReload)
        {
            // The flag is reset right after it is read, so only the first call after Initialize
            // skips the cache.
            forceReload = forceReload || _forceReload;
            _forceReload = false;
            return await CacheServiceExtensions.GetValueAsync("DETAIL_PAGE", async () =>
            {
                // On a cache miss or a forced load, this fetches for all of the entity's activity
                // ids. A null response gives null content.
                return (await GetByActivitieId(entite.Activities.Select(p => p.Id).ToArray()))?.Content;
            }, $"SCHEDULES_{entite?.Id}", forceLoad: forceReload);
        }

        public async Task<Refit.ApiResponse<List<SchedulesGroup>>> GetByActivitieId(IEnumerable<Guid> idActivities)
        {
            try
            {
                var p = idActivities?.ToList();
                var res = await _scheduleService.GetByListActivitieId(p);
                // A null or empty result is returned unchanged, and it is still logged.
                if (res != null && res.Content != null && res.Content.Count() > 0)

                {
                    foreach (var item in res.Content)
                    {
                        var lstFeaturesGroup = FeaturesHelper.ConvertToFeatureTpe(item.FeaturesGroups);

                        // The type whose Value is "1" is handled as the age group. Groups without
                        // one keep their features and their FeaturesType as they were.
                        var candidateAge = lstFeaturesGroup.Where(x => x.Value == "1").FirstOrDefault();
                        if (candidateAge != null)
                        {
                            var age = await FeaturesHelper.GetFormatedAge(candidateAge.Features);
                            // The same predicate as above, so the index points at that age type.
                            var index = lstFeaturesGroup.FindIndex(x => x.Value == "1");
                            var ageGroups = item.FeaturesGroups.FirstOrDefault(x => x.Feature.FeaturesType.Value == "1");
                            // A synthetic feature with an empty id and Value "0". Its display text
                            // is the formatted age, and it reuses the original age type object.
                            var featureAge = new Feature
                            {
                                Id = Guid.Empty,
                                DisplayText = age,
                                Value = "0",
                                TypeValue = "System.Int32",
                                FeaturesType = ageGroups.Feature.FeaturesType
                            };
                            // Every age feature, both in the converted type list and in the raw
                            // groups, is replaced by this single entry, so only one age line is
                            // shown.
                            lstFeaturesGroup[index].Features = new List<Feature>() { featureAge };
                            item.FeaturesGroups.RemoveAll(x => x.Feature.FeaturesType.Value == "1");
                            item.FeaturesGroups.Add(new FeaturesGroups { Feature = featureAge });
                            item.FeaturesType = lstFeaturesGroup;
                        }

                        // The details are rebuilt from scratch on every fetch.
                        item.SchedulesDetail = new List<SchedulesDetail>();
                        if (item.SchedulesRRULE != null)
                        {
                            foreach (var s in item.SchedulesRRULE)
                            {
                                if (s.IsRecurring)
                                {
                                    // A weekly rule gets one entry with a text description instead
                                    // of a list of dates.
                                    if (Function.IsWeekLy(s.StartDate, s.EndDate, s.RecurrencePattern))
                                    {
                                        var text = Function.GetDescriptionRecurrence(s.StartDate, s.EndDate, s.RecurrencePattern);
                                        item.SchedulesDetail.Add(new SchedulesDetail
                                        {
                                            DateStart = s.StartDate,
                                            Duration = s.Duration,
                                            Text = text,
                                            IsRecurcive = s.IsRecurring
                                        });
                                    }
                                    else
                                    {
                                        // The window runs from the fetch time to fourteen days
                                        // later. A cached result therefore keeps the window from
                                        // the moment it was loaded.
                                        var occurences = Function.ExpandRecurrence(DateTime.Now, DateTime.Now.AddDays(14), s.StartDate, s.EndDate, s.RecurrencePattern);
                                        foreach (var d in occurences)
                                        {
                                            item.SchedulesDetail.Add(new SchedulesDetail
                                            {
                                                DateStart = d.Start,
                                                Duration = s.Duration,
                                                IsRecurcive = s.IsRecurring
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-recurring schedule becomes a single entry with its own
                                    // start and duration.
                                    item.SchedulesDetail.Add(new SchedulesDetail
                                    {
                                        DateStart = s.StartDate,
                                        Duration = s.Duration,
                                        IsRecurcive = s.IsRecurring
                                    });
                                }
                            }
                        }
                    }
                }
                // EntiteId comes from Initialize, and it is Guid.Empty if Initialize was never
                // called.
                App.Current.LogAppCenter($"[ScheduleViewModel][GetByActivitieId] Show Schedule", new Dictionary<string, string> { { $"IdAsso", EntiteId.ToString() } });

                return res;
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }
            // Reached only after an exception was logged.
            return null;
        }
    }
}
