namespace Brivilor.Common.ViewModels;

/// <summary>
/// A row of the results list: a place, or the invitation to bring in a club.
/// </summary>
public interface ISearchResultRow
{
}
