/*
 * Code-behind for the settings window. It loads the markup and, when the current UI culture reads
 * right to left, sets right-to-left flow direction on each of the seven tabs and on the progress
 * control.
 */
using Torritix.Clarity.Controls;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Shell;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for SettingsView.xaml
	/// </summary>
	public partial class SettingsView : Torritix_Window
	{
		public SettingsView()
		{
			// Exceptions from loading or from the layout changes are caught and discarded without
			// logging, so construction still completes.
			try
			{
				InitializeComponent();
				if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					GeneralTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					UpdSettingsTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					UpdFilterTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					ImportExportTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					ADRTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					BIOSTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					TPLTab.FlowDirection = System.Windows.FlowDirection.RightToLeft;
					progress.FlowDirection = System.Windows.FlowDirection.RightToLeft;
				}
			}
			catch { }
		}
	}
}
