using System.Windows;
using System.Windows.Controls;

namespace AlleVo
{
    /// <summary>
    /// Logique d'interaction pour PodosatPdfViewer.xaml
    /// </summary>
    public partial class PodosatPdfViewer : Window
    {
        /// <summary>
        /// Window defined in its XAML; the constructor receives the path of the PDF file it shows.
        /// </summary>
        public PodosatPdfViewer(string filePath)
        {


            InitializeComponent();
            wbPdf.Navigate(new System.Uri(filePath));
        }
    }
}
