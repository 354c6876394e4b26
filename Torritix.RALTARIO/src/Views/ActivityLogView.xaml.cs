/*
 * Binds this window to the one ActivityLogViewModel the locator shares, so each opening sees the
 * same state.
 */
using Torritix.Clarity.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for ActivityLogView.xaml
	/// </summary>
	public partial class ActivityLogView : Torritix_Window
	{
		public ActivityLogView()
		{
			InitializeComponent();
			DataContext = App.Current.ViewModelLocator.ActivityLogViewModel;
		}
	}
}
