/*
 * Empty view model that only adds a parameterless constructor to AppViewModel.
 */
using Brivilor.Core.ViewModels;

namespace Brivilor.Common.ViewModels;
public class BrivilorViewModel : AppViewModel
{
    public BrivilorViewModel() { }

}
