using System.Windows.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for GeneralTabView.xaml
	/// </summary>
	public partial class GeneralTabView : UserControl
	{
		public GeneralTabView()
		{
			InitializeComponent();
		}
	}
}
