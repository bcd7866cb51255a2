using System.Windows;
using System.Windows.Controls;

namespace AlleVo
{
    /// <summary>
    /// Logique d'interaction pour TelderexPdfViewer.xaml
    /// </summary>
    public partial class TelderexPdfViewer : Window
    {
        /// <summary>
        /// Window defined in its XAML; the constructor receives a file path.
        /// </summary>
        public TelderexPdfViewer(string filePath)
        {


            InitializeComponent();
        }
    }
}
