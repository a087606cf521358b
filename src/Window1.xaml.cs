using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Installator
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : UserControl
    {
        /// <summary>
        /// Layout comes from Window1.xaml: install status grid above, application selection below.
        /// </summary>
        public Window1()
        {
            InitializeComponent();
        }
    }
}
