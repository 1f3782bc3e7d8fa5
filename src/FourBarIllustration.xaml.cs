using System.Windows.Controls;

namespace MechanismModeler
{
    /// <summary>
    /// Interaction logic for FourBarIllustration.xaml
    /// </summary>
    public partial class FourBarIllustration : UserControl
    {
        /// <summary>
        /// All content is loaded from FourBarIllustration.xaml.
        /// </summary>
        public FourBarIllustration()
        {
            this.InitializeComponent();
        }
    }
}
