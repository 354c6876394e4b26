using System.Windows.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for UpdateFilterTabView.xaml
	/// </summary>
	public partial class UpdateFilterTabView : UserControl
	{
		public UpdateFilterTabView()
		{
			InitializeComponent();
		}
	}
}
