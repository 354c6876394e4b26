using Torritix.RALTARIO.ViewModels.Concrete;
using Torritix.RALTARIO.ViewModels.Interface;
using Torritix.GUI.ViewModels.Interface;

namespace Torritix.RALTARIO.ViewModels
{
    /// <summary>
    /// Holds the one instance of each view model that the views and the toast commands share.
    /// </summary>
    public sealed class ViewModelLocator
    {
        public SystemDetailsViewModel SystemDetailsViewModel { get; } = new SystemDetailsViewModel();

        public ActivityLogViewModel ActivityLogViewModel { get; } = new ActivityLogViewModel();

        public IUpdateViewModel UpdateViewModel { get; } = new UpdateViewModel();

        public IToastResultViewModel ToastResultViewModel { get; } = new ToastResultViewModel();

        public ISideBarViewModel SideBarViewModel { get; } = new SideBarViewModel();
    }
}
