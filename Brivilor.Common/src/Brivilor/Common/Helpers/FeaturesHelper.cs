using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;

namespace Brivilor.Common.Helpers;

/// <summary>
/// Feature types and their features (type "1" holds the ages).
/// </summary>
public static class FeaturesHelper
{
    private static List<FeaturesType>? _features;

    /// <summary>
    /// Read once; each feature points back at its type, as the filters expect.
    /// </summary>
    public static async Task<IEnumerable<FeaturesType>> GetAllFeatures()
    {
        if (_features != null)
            return _features;

        var response = await App.Current.ServiceProvider.GetRequiredService<IRefitFeaturesService>().GetFeatures();
        if (!response.IsSuccessStatusCode || response.Content == null)
            return new List<FeaturesType>();

        foreach (var type in response.Content)
            foreach (var feature in type.Features ?? new List<Feature>())
                feature.FeaturesType = type;
        return _features = response.Content;
    }

    /// <summary>
    /// Groups the features of a schedule group under their type, in the order the types first
    /// appear; each type is a new instance holding only these features.
    /// </summary>
    public static List<FeaturesType> ConvertToFeatureTpe(List<FeaturesGroups> featuresGroups)
    {
        return (featuresGroups ?? new List<FeaturesGroups>())
            .Where(g => g.Feature?.FeaturesType != null)
            .GroupBy(g => g.Feature.FeaturesType.Id)
            .Select(g =>
            {
                var type = g.First().Feature.FeaturesType;
                return new FeaturesType
                {
                    Id = type.Id,
                    DisplayText = type.DisplayText,
                    Value = type.Value,
                    Features = g.Select(p => p.Feature).ToList()
                };
            })
            .ToList();
    }

    /// <summary>
    /// Ages whose values are numbers read as "6 ans" or "De 6 à 12 ans"; otherwise their texts
    /// joined.
    /// </summary>
    public static Task<string> GetFormatedAge(List<Feature> ageFeatures)
    {
        var features = ageFeatures ?? new List<Feature>();
        var ages = features.Select(f => int.TryParse(f.Value, out var age) ? age : (int?)null).ToList();
        if (ages.Count == 0 || ages.Any(a => a == null))
            return Task.FromResult(string.Join(", ", features.Select(f => f.DisplayText)));

        var min = ages.Min();
        var max = ages.Max();
        return Task.FromResult(min == max ? $"{min} ans" : $"De {min} à {max} ans");
    }
}
