using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using P7DataCenter;
using AlleVo;
using System.IO;
using PodosatLogManager;

namespace AlleVo.SecondaryControls.Mail
{
    /// <summary>
    /// Interaction logic for AttachmentPresenter.xaml
    /// </summary>
    public partial class AttachmentPresenter : UserControl
    {
        #region public properties

        /// <summary>
        /// Path du fichier
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Taille du fichier
        /// </summary>
        public double FileSize { get; set; }

        /// <summary>
        /// Unité de mesure
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// Taille du fichier formatée
        /// </summary>
        public string FileSizeStr
        {
            get
            {
                // The unit caption is read from the data provider on every access to FileSizeStr.
                UnitOfMeasure = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "kb");
                // N2 gives two decimals, e.g. 12 becomes "12.00" followed by the unit caption,
                // with separators set by the current culture.
                return String.Format("{0:N2}", FileSize) + " " + UnitOfMeasure;
            }
        }

        #endregion //public properties

        #region Constructor

        /// <summary>
        /// Constructeur
        /// Récupère le path du fichier et sa taille
        /// </summary>
        /// <param name="_path">Path du fichier</param>
        public AttachmentPresenter(string _path)
        {
            InitializeComponent();
                       
            FilePath = _path;
            try
            {
                FileInfo info = new FileInfo(FilePath);
                FileSize = Convert.ToDouble(info.Length) / 1000;
                 // Any failure reading the file leaves FileSize at 0 and tbName empty, and is
                 // logged and shown.
                 tbName.Text = System.IO.Path.GetFileName(FilePath) + " (" + FileSizeStr + ")";
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "AttachmentPresenter", true);
            }
        }

        #endregion //Constructor

        #region Control Events

        /// <summary>
        /// Suppression de la pièce jointe de la liste des pièces jointes
        /// </summary>
        private void imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (Parent as WrapPanel).Children.Remove(this);
        }

        #endregion
    }
}
