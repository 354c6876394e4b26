/*
 * Code-behind for a schedule settings panel. It guards six numeric text boxes against bad pasted
 * input and moves focus to the first field whose validation message is showing. The constructor
 * hooks RestrictPasting to the command Executed event of each guarded box. RestrictPasting checks
 * the box text after a paste and hands failures to ValidateInputFields, which empties or refills
 * the box and shows a warning, or just places the caret. SetFocus is the public entry that jumps
 * to the first failed field.
 */
using Torritix.Asimov.Logger;
using Torritix.Asimov.UserSettings.Configuration;
using Torritix.Clarity.Controls;
using Torritix.GUI.Core.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Torritix.RALTARIO.Views
{
    /// <summary>
    /// Interaction logic for ScheduleTabView.xaml
    /// </summary>
    public partial class ScheduleTabView : UserControl
    {
		#region Logger
		/// <summary>
		/// Stays null while the designer is running, since the logger is only created outside
		/// design mode.
		/// </summary>
		private readonly ILog _logger;
		#endregion

		public ScheduleTabView()
		{
			if (!DesignerMode.IsEnabled)
			{
				// Set up logger
				_logger = LogManager.GetLogger(typeof(ScheduleTabView));
			}

			// The named text boxes exist only after InitializeComponent, so the handlers must be
			// attached after this call.
			InitializeComponent();
			// handledEventsToo lets the handler still fire after the text box has handled the
			// command and marked the event handled, which is the case the e.Handled branch in
			// RestrictPasting looks for.
			tbox_deferralInterval.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
			tbox_deferredCount.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
			DeferRestartInterval.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
			DeferRestartCount.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
			tbox_delayDays.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
			schedulerMaxRetryInterval.AddHandler(CommandManager.ExecutedEvent, (RoutedEventHandler)RestrictPasting, handledEventsToo: true);
		}

		/// <summary>
		/// RestrictPasting function to restrict pasting empty space or multiword string by keyboard as well as context menu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RestrictPasting(object sender, RoutedEventArgs e)
		{
			// Both casts assume the sender is one of the boxes registered in the constructor; the
			// name selects which range rule and which reset path apply.
			string name = (sender as Control).Name;
			string text = (sender as TextBox).Text;
			try
			{
				// Only the Paste command takes this branch; any other executed command falls to
				// the space check below.
				if (e is ExecutedRoutedEventArgs executedRoutedEventArgs && executedRoutedEventArgs.Command == ApplicationCommands.Paste)
				{
					// Only a paste already marked handled is validated; an unhandled paste is left
					// alone.
					if (e.Handled) // when we restrict paste by keyboard & right click context menu
					{
						try
						{
							// Text that is empty, not an integer, or beyond the Int32 range makes
							// Convert.ToInt32 throw, which lands in the catch just like an
							// out-of-range value.
							int num = Convert.ToInt32(text); // If paste data is string character will cause exception
							if (string.Equals(name, "tbox_delayDays", StringComparison.InvariantCultureIgnoreCase))
							{
								// Delay days must be 0 to 45 inclusive; a pasted 50 throws here
								// and the box is reset.
								if (num < 0 || num > 45)
								{
									throw new Exception();
								}
							}
							else
							{
								// The retry interval must be 1 to 8. The other four boxes only
								// need to parse as an integer, so a pasted 300 is accepted there.
								if (string.Equals(name, "schedulerMaxRetryInterval", StringComparison.InvariantCultureIgnoreCase) && (num < 1 || num > 8))
								{
									throw new Exception();
								}
							}
						}
						catch
						{
							//catch exception if user pasted string character/integer which is not in range
							ValidateInputFields(name, text, isPasteException: true);
						}
					}
				}
				else if (text != string.Empty && text.Contains(" ")) // when we restrict paste by keyboard & right click context menu or key press
				{
					// Drops the last character from the local copy only, and its length becomes
					// the caret position: for "12 " (length 3) the trimmed "12" gives Select(2,
					// 0).
					text = text.Remove(text.Length - 1);
					ValidateInputFields(name, text);
				}
			}
			catch (Exception ex)
			{
				// Other failures, such as a failing dialog or resource lookup, are logged and not
				// rethrown.
				_logger.Error(ex.Message, ex);
			}
		}

		public void SetFocus()
        {
            SetFocusEventHandler();
        }

        /// <summary>
        /// Event Handler for setting focus if any validation failure
        /// </summary>
        private void SetFocusEventHandler()
        {
            // Checks run in a fixed order and stop at the first non-blank message, so at most one
            // field gets focus; if all messages are blank nothing changes.
            if (!string.IsNullOrWhiteSpace(validationDeferralIntervalMessage.Text))
            {
                tbox_deferralInterval.Focus();
				validationDeferralIntervalMessage.BringIntoView();
			}
			else if (!string.IsNullOrWhiteSpace(validationDeferredCountMessage.Text))
            {
                tbox_deferredCount.Focus();
				validationDeferredCountMessage.BringIntoView();
			}
			else if (!string.IsNullOrWhiteSpace(deferRestartIntervalValidationMessage.Text))
			{
                DeferRestartInterval.Focus();
				deferRestartIntervalValidationMessage.BringIntoView();
			}
			else if (!string.IsNullOrWhiteSpace(deferRestartCountValidationMessage.Text))
			{
                DeferRestartCount.Focus();
				deferRestartCountValidationMessage.BringIntoView();
			}
			else if (!string.IsNullOrWhiteSpace(schedulerRetryIntervalValidationMessage.Text))
			{
				schedulerMaxRetryInterval.Focus();
				schedulerRetryIntervalValidationMessage.BringIntoView();
			}
			else if (!string.IsNullOrWhiteSpace(downloadLimitValidationMessage.Text))
			{
				// downloadLimit takes part in focus handling but has no paste handler attached in
				// the constructor.
				downloadLimit.Focus();
				downloadLimitValidationMessage.BringIntoView();
			}
		}

		/// <summary>
		/// Validates input fields
		/// </summary>
		/// <param name="controlName"></param>
		/// <param name="text"></param>
		private void ValidateInputFields(string controlName, string text, bool isPasteException = false)
		{
			// Names are compared case-insensitively against the six guarded boxes; any other name
			// falls through with no effect.
			if (string.Equals(controlName, "tbox_deferralInterval", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					// On a rejected paste the box is emptied before the warning is shown, so the
					// invalid value does not stay in the field.
					tbox_deferralInterval.Text = string.Empty;
					// Every branch uses the same heading resource. The owner is the window hosting
					// this control, and the cast assumes it is a Torritix_Window.
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localDeferralIntervalInvalidMessage"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					// Without a paste failure nothing is cleared; the caret is placed after
					// text.Length characters.
					tbox_deferralInterval.Select(text.Length, 0);
				}
			}
			else if (string.Equals(controlName, "tbox_deferredCount", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					tbox_deferredCount.Text = string.Empty;
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localDeferralCountInvalidMessage"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					tbox_deferredCount.Select(text.Length, 0);
				}
			}
			else if (string.Equals(controlName, "DeferRestartInterval", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					DeferRestartInterval.Text = string.Empty;
					// DeferRestartInterval reuses the deferral interval message resource, and
					// DeferRestartCount below reuses the deferral count message.
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localDeferralIntervalInvalidMessage"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					DeferRestartInterval.Select(text.Length, 0);
				}
			}
			else if (string.Equals(controlName, "DeferRestartCount", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					DeferRestartCount.Text = string.Empty;
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localDeferralCountInvalidMessage"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					DeferRestartCount.Select(text.Length, 0);
				}
			}
			else if (string.Equals(controlName, "tbox_delayDays", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					tbox_delayDays.Text = string.Empty;
					// Unlike the other boxes, delay days is refilled from the saved
					// ExcludeUpdatesFromLastNDays setting rather than left empty.
					tbox_delayDays.Text = (string)Settings.General.ExcludeUpdatesFromLastNDays;
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localDelayDaysInvalidMessage"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					tbox_delayDays.Select(text.Length, 0);
				}
			}
			else if (string.Equals(controlName, "schedulerMaxRetryInterval", StringComparison.InvariantCultureIgnoreCase))
			{
				if (isPasteException)
				{
					schedulerMaxRetryInterval.Text = string.Empty;
					Torritix_MessageBox.Show((Torritix_Window)Window.GetWindow(this), (string)FindResource("localProxyInvalidPortHeading"), (string)FindResource("localEmptySchedulerRetryInterval"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.None, false);
				}
				else
				{
					schedulerMaxRetryInterval.Select(text.Length, 0);
				}
			}
		}
	}
}
