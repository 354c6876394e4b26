using Torritix.App.Core;
using Torritix.RALTARIO.ViewModels;
using System;
using System.Linq;
using System.Windows;

namespace Torritix.RALTARIO
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private const string ToastArgument = "/toast:";

		public static new App Current
		{
			get { return (App)Application.Current; }
		}

		/// <summary>
		/// What the program tells the update service about itself.
		/// </summary>
		public static ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo("Torritix RALTARIO");

		/// <summary>
		/// True while the program runs without a user at it.
		/// </summary>
		public static bool IsRunningUnattended { get; set; }

		public ViewModelLocator ViewModelLocator { get; } = new ViewModelLocator();

		/// <summary>
		/// Whether the main window is shown once a toast command has run; when it stays false the program ends.
		/// </summary>
		public bool CanShowMainWindow { get; set; }

		public static T LoadResource<T>(string key)
		{
			return (T)Current.FindResource(key);
		}

		/// <summary>
		/// Shows the splash screen until the application has loaded.
		/// </summary>
		public void DisplaySplash()
		{
			new SplashScreen("src/resources/splash.png").Show(true);
		}

		/// <summary>
		/// Runs the toast command of a /toast:&lt;command id&gt; argument, then shows the main window unless the command leaves
		/// CanShowMainWindow false.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			string toast = e.Args.FirstOrDefault(argument => argument.StartsWith(ToastArgument, StringComparison.OrdinalIgnoreCase));
			if (toast != null)
			{
				ViewModelLocator.ToastResultViewModel.CommandId = toast.Substring(ToastArgument.Length);
				if (!CanShowMainWindow)
				{
					Shutdown();
					return;
				}
			}
			if (!(MainWindow is MainWindow))
			{
				MainWindow = new MainWindow();
			}
			MainWindow.Show();
		}
	}
}
