using Torritix.Clarity.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for UpdateHistoryView.xaml
	/// </summary>
	public partial class UpdateHistoryView : Torritix_Window
	{
		public UpdateHistoryView()
		{
			InitializeComponent();
		}
	}
}
