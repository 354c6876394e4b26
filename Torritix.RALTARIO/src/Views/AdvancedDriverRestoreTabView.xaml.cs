using System.Windows.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for AdvancedDriverRestoreTabView.xaml
	/// </summary>
	public partial class AdvancedDriverRestoreTabView : UserControl
	{
		public AdvancedDriverRestoreTabView()
		{
			InitializeComponent();
		}
	}
}
