/*
 * The side bar's single bound flag: whether the program counts as idle.
 */
namespace Torritix.RALTARIO.ViewModels.Interface
{
    public interface ISideBarViewModel
    {
        bool IsAppIdle { get; }
    }
}
