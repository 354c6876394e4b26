using System.Windows.Controls;

namespace Torritix.RALTARIO.Views
{
	/// <summary>
	/// Interaction logic for BIOSTabView.xaml
	/// </summary>
	public partial class BIOSTabView : UserControl
	{
		public BIOSTabView()
		{
			InitializeComponent();
		}
	}
}
