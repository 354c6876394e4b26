/*
 * Binds this window to the locator's single SystemDetailsViewModel, so its listing and messages
 * carry over between openings of the window.
 */
using Torritix.Clarity.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for SystemDetailsView.xaml
	/// </summary>
	public partial class SystemDetailsView : Torritix_Window
	{
		public SystemDetailsView()
		{
			InitializeComponent();
			DataContext = App.Current.ViewModelLocator.SystemDetailsViewModel;
		}
	}
}
