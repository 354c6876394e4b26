/*
 * Code-behind for the setup window: it creates a logger outside design mode and lays out the
 * header and main grid right to left when the UI culture reads right to left.
 */
using Torritix.Asimov.Logger;
using Torritix.GUI.Core.Windows;
using System.Threading;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for SetupView.xaml
	/// </summary>
	public partial class SetupView : Torritix.Clarity.Controls.Torritix_Window
    {
		#region Logger
		/// <summary>
		/// Null while the designer is running; nothing in this class reads it.
		/// </summary>
		private readonly Torritix.Asimov.Logger.ILog _logger;
		#endregion

		public SetupView ()
		{

			if (!DesignerMode.IsEnabled)
			{
				// Set up logger
				_logger = LogManager.GetLogger(typeof(SetupView));
			}


            InitializeComponent();			
			if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				header.FlowDirection = System.Windows.FlowDirection.RightToLeft;				
				SetupViewGrid.FlowDirection = System.Windows.FlowDirection.RightToLeft;
			}
		}	
	}
}
