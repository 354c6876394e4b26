using Torritix.RALTARIO.ViewModels.Interface;

namespace Torritix.RALTARIO.ViewModels.Concrete
{
    /// <summary>
    /// Side bar view model.
    /// </summary>
    public sealed class SideBarViewModel : Clarity.MVVM.ViewModel, ISideBarViewModel
    {
        /// <summary>
        /// The program counts as idle while it runs unattended.
        /// </summary>
        public bool IsAppIdle
        {
            get { return App.IsRunningUnattended; }
        }
    }
}
