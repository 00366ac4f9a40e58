using System.Windows;

namespace JalroLia
{
	/// <summary>
	/// Interaction logic for WaitWindow.xaml
	/// </summary>
	public partial class WaitWindow : Window
	{
		public WaitWindow()
		{
			// Loads the XAML, so textblockWaitMessage stays null until this call.
			this.InitializeComponent();
		}
	}
}
