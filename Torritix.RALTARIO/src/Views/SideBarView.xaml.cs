/*
 * Code-behind for a side bar whose three buttons each open a modal window: update history, system
 * information or activity log. Every handler first reads IsAppIdle from the bound view model and
 * opens its window only when that returns false. Each one clears the unattended flag on App before
 * showing its window, and logs any exception instead of rethrowing it.
 */
using Torritix.Asimov.Logger;
using Torritix.Clarity.Controls;
using Torritix.RALTARIO.ViewModels.Interface;
using Torritix.GUI.Core.Windows;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for SideBarView.xaml
	/// </summary>
	public partial class SideBarView : UserControl
    {
		#region Logger
		private readonly ILog _logger;
		#endregion


		public bool IsAppIdle
		{
			// Casts DataContext on every read, so it throws unless DataContext holds an
			// ISideBarViewModel; the handlers' try blocks catch that.
			get { return ((ISideBarViewModel)DataContext).IsAppIdle; }
		}

		public SideBarView()
		{
			if (!DesignerMode.IsEnabled)
			{
				// Set up logger
				_logger = LogManager.GetLogger(typeof(SideBarView));
			}

			InitializeComponent();
			if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				lastinfo.FlowDirection = System.Windows.FlowDirection.RightToLeft;
			}
		}

		/// <summary>
		/// Show Update history click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnUpdateHistory_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!IsAppIdle)
				{
					App.IsRunningUnattended = false;
					UpdateHistoryView updateHistory = new UpdateHistoryView();
					// ShowDialog blocks until the dialog closes, so the handler returns only after
					// that.
					updateHistory.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				_logger.Error("Exception Occurred.", ex);
			}
		}

		/// <summary>
		/// Show System Information Button Click Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSystemInformation_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!IsAppIdle)
				{
					// The export path validation message is cleared before the window opens, so
					// any earlier message starts blank.
					RALTARIO.App.Current.ViewModelLocator.SystemDetailsViewModel.SystemDetailsExportPathValidationMessage = string.Empty;
					App.IsRunningUnattended = false;
					// Inventory collection starts only when the view model is not already loading,
					// so clicking during a load does not start it a second time.
					if (!RALTARIO.App.Current.ViewModelLocator.SystemDetailsViewModel.IsLoading)
					{
						RALTARIO.App.Current.ViewModelLocator.SystemDetailsViewModel.GetInventoryData();
					}
					SystemDetailsView systemDetailsView = new SystemDetailsView();
					systemDetailsView.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				_logger.Error("Exception Occurred.", ex);
			}
		}

		/// <summary>
		/// Show Activity Log Button Click Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnActivityLog_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!IsAppIdle)
				{
					// Same reset as for system details, applied to the activity log's export path
					// message.
					RALTARIO.App.Current.ViewModelLocator.ActivityLogViewModel.ActivityExportPathValidationMessage = string.Empty;
					App.IsRunningUnattended = false;
					ActivityLogView activityLog = new ActivityLogView();
					activityLog.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				_logger.Error("Exception Occurred.", ex);
			}
		}
	}
}
