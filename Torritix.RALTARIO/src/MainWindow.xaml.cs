/*
 * Binds the main window to the shared update view model and its side bar to the side bar view
 * model. Opens settings and setup as modal dialogs owned by this window.
 */
using Torritix.Clarity.Controls;
using Torritix.RALTARIO.Views;
using System.Windows;

namespace Torritix.RALTARIO
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Torritix_Window
	{
		public MainWindow()
		{
			InitializeComponent();
			DataContext = App.Current.ViewModelLocator.UpdateViewModel;
			sideBar.DataContext = App.Current.ViewModelLocator.SideBarViewModel;
		}

		private void btnSettings_Click(object sender, RoutedEventArgs e)
		{
			new SettingsView { Owner = this }.ShowDialog();
		}

		private void btnSetup_Click(object sender, RoutedEventArgs e)
		{
			new SetupView { Owner = this }.ShowDialog();
		}
	}
}
