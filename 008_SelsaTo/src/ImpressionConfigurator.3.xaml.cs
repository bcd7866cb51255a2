using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SelsaTo.Core;
using AlleVo;
using TXTextControl;
using AlleVo.SecondaryControls.Impressions;
using Telerik.Windows;
using Telerik.Windows.Controls;
using PodosatLogManager;
using TXTextControl.DocumentServer;

namespace SelsaTo
{
    /// <summary>
    /// Logique d'interaction pour ImpressionConfigurator.xaml
    /// </summary>
    public partial class ImpressionConfigurator : UserControl
    {
        #region Images
        #region Semelles
        /// <summary>
        /// Each handler below inserts one fixed placeholder picture into the edited document
        /// through InsertImg. The handlers differ only in the file path and, by menu group, in the
        /// numeric arguments, which are passed through unchanged.
        /// </summary>
        private void miLeftFootGraph_Click(object sender, RoutedEventArgs e)
        {
            // The path is built by plain concatenation, so Tools.WordTemplatesRoot must end with a
            // backslash. A root of X\ gives X\images\Eclipse\Img_231_.jpg, while a root of X gives
            // Ximages\Eclipse\Img_231_.jpg. ImageSaveMode.SaveAsFileReference makes the saved
            // document keep this path rather than the image bytes, so the picture shows only while
            // a file exists there. Renaming or moving a file under images affects every template
            // already saved with it.
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\Img_231_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miRightFootGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\Img_232_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        #endregion

        #region Cinématique

        private void miCineLeft_Click(object sender, RoutedEventArgs e)
        {
            // Eclipse file names mix Img_ and img_ prefixes. Windows file lookups ignore case, so
            // both resolve, but the stored reference keeps the spelling written here.
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_241_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miCineRight_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_242_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        #endregion

        #region Posturo

        private void miPosturoDetail_Click(object sender, RoutedEventArgs e)
        {
            // img_31_.jpg, img_32_.jpg and the img_reel_ files also exist under SigmaXL with the
            // same names. Only the folder segment tells the two sets apart, so it has to stay in
            // each path.
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_31_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miPosturo3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_32_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miReelStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_reel_11_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miReelPosturo_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\Eclipse\\img_reel_31_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion

        #region Locometrix
        private void miLocometrix_Click(object sender, RoutedEventArgs e)
        {
            // Locometrix passes the same 70, 70, 0, 0 as the Eclipse and SigmaXL pictures, while
            // tablet and FreeStep pictures pass 50, 50, 0, 0. The values follow the menu group,
            // not the file.
            InsertImg(Tools.WordTemplatesRoot + "images\\Locometrix\\Locometrix.jpg",
                  ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion

        #region SigmaXL
        #region Statique
        private void miSigmaXLStaticDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\sta-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion
        #region Dynamique
        private void miSigmaXLBareGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-bargraph.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLGraph_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphForce1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Force1.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphForce2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Force2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLGraphSurface_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Surface2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaXLPmax_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-Synth-Pmax.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmoy_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-Synth-Pmoy.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmax1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Pmax1.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPmax2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Pmax2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLSup_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\dyn-graph-Superpos2.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }


        #endregion
        #region Posture
        private void miSigmaXLPosturoDetail_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\pos-detail.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPosturoStabiloX_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\Post-graph-StabiloX.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaXLPosturoStabiloY_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\Post-graph-StabiloY.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        #endregion
        #region Mail
        private void miSigmaStatDetails_Click(object sender, RoutedEventArgs e)
        {
            // Entries in this group reuse the numbered img_ names seen under Eclipse. Here they
            // resolve inside the SigmaXL folder, and a saved template keeps whichever folder its
            // entry pointed at.
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_11_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }
        private void miSigmaFeetPrint3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_12_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftFootDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_211_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaRightFootDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_212_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3DLeft_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_221_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3DRight_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_222_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigma3LeftFoot_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_231_.jpg",
                 ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftFeetprint_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_232_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaRightFeetPrint_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_242_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaLeftCine_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_241_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmarightCine_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_242_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaPosturoDetails_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_31_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaPosturo3D_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_32_.jpg",
              ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaReelStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_reel_11_.jpg",
                ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);
        }

        private void miSigmaReelPosturo_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\SigmaXL\\img_reel_31_.jpg",
               ImageSaveMode.SaveAsFileReference, 70, 70, 0, 0);

        }
        #endregion

        #endregion
        #region Images Touch
        #region Chaussure
        private void miEquipmentsImageTouch_Click(object sender, RoutedEventArgs e)
        {
            // Tablet pictures sit in one folder per exam under IPadImages, and most exams have
            // their own Design.jpg. The exam folder is the only part of the path that tells those
            // Design entries apart.
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_APPAREILLAGE\\Appareillage.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miEquipmentsDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_APPAREILLAGE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miShoesTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_CHAUSSURE\\Chaussure.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miShoesDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_CHAUSSURE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Face
        private void miFrontTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FACE\\Face.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miFrontDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FACE\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Dos
        private void miBackTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_DOS\\Dos.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miBackDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_DOS\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region FilPlomb
        private void miPlTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FILAPLOMB\\FilaPlomb.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPlDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_FILAPLOMB\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Marche
        private void miWalkingImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_MARCHE\\Marche.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miWalkingDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_Marche\\Design.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Pedicurie
        private void miPedicuryDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PEDICURIE\\Design.jpg",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPedicuryImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PEDICURIE\\Pedicurie.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Podoscopique
        private void miPodoscopyImageTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PODOSCOPIQUE\\Podoscopique.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        private void miPodoscopyDesignTouch_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\IPadImages\\EX_PODOSCOPIQUE\\Podoscopique.jpg",
              ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion
        #endregion
        #region Images 2DStep
        #region Autres
        private void miGaitLine_Click(object sender, RoutedEventArgs e)
        {
            // FreeStep pictures are .bmp files, not .jpg. The extension is part of the stored
            // reference and must match the file on disk.
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\GaitLine.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGeom0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\GeomO.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGeom1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\Geom1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSChar1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSChar_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSChar2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSChar_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSRec0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSRect_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPOSRec1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\POSRect_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miButterfly_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Butterfly.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_3.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve4_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_4.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miCurve5_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Curves_5.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miGait_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Gait.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miLoad_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_load.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPMax_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_pMax.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPMed_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_pMed.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_RF.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miRotation_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Rotation.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miSpeed_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_Speed.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miSurface_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Autres\\TM_surface.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion


        #region Dynamique
        private void miDynLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Dynamique\\DYN_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miDynRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Dynamique\\DYN_RF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Posturo
        private void miPosture0_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_0.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_1.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miPosture3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Posturo\\Posture_3.bmp",
            ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);

        }
        #endregion

        #region Scanner
        private void miScannerLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Scanner\\2DScanner_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miScannerRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Scanner\\2DScanner_RF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Statique
        private void miFSStatic_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Statique\\sta.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region TM
        private void miTMButterfly_Click(object sender, RoutedEventArgs e)
        {
            // TM_Butterfly, TM_RF and TM_LF also exist under FreeStep\Autres, and these entries
            // point at the files in the Tapis de course folder instead. The spaces in that folder
            // name are part of the stored path.
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_Butterfly.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMCam1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_CAM1.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMRF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_RF.bmp",
         ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miTMLF_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Tapis de course\\TM_LF.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion

        #region Videographie
        private void miVideo1_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video1.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miVideo2_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video2.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }

        private void miVideo3_Click(object sender, RoutedEventArgs e)
        {
            InsertImg(Tools.WordTemplatesRoot + "images\\FreeStep\\Videographie\\Video3.bmp",
             ImageSaveMode.SaveAsFileReference, 50, 50, 0, 0);
        }
        #endregion
        #endregion
        #endregion

        private void rpiTemplates_Expanded(object sender, RadRoutedEventArgs e)
        {

        }

        private void rpiPatientMails_Expanded(object sender, RadRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the letter list from the files in mailRoot, one presenter per file. A missing
        /// folder and an empty folder both leave the list empty without raising.
        /// </summary>
        private void LoadPatientMails()
        {
            try
            {
                // Clearing first keeps a reload from stacking a second set of presenters on top of
                // the first.
                spMails.Children.Clear();
                if (Directory.Exists(mailRoot))
                {
                    // GetFiles returns every file directly in mailRoot, with no extension filter
                    // and no subfolders. Its order is not guaranteed, so the displayed order can
                    // differ between runs.
                    foreach (string imp in Directory.GetFiles(mailRoot))
                    {
                        ImpressionMailPresenter imprPresenter = new ImpressionMailPresenter(imp);
                        // Tag keeps the full file path, and Imp_Click reads it back to open the
                        // letter. Tag must therefore stay a path string.
                        imprPresenter.Tag = imp;
                        // Imp_Click takes only a sender, so this Click is the presenter's own
                        // event rather than a routed WPF click.
                        imprPresenter.Click += Imp_Click;
                        spMails.Children.Add(imprPresenter);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway through the loop is logged, not rethrown. The presenters added
                // before it stay in the list.
                LogManager.ParseError(ex, "LoadRightContent", true);
            }
            finally
            {
                // Runs whether loading failed or not. After a reload no letter is selected, so the
                // delete button stays hidden until Imp_Click opens one.
                btnDeleteMail.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Opens the clicked letter in the editor. It then marks the editor as holding a letter
        /// rather than a template and deactivates every template entry.
        /// </summary>
        private void Imp_Click(object sender)
        {
            try
            {
                // The as cast yields null for a sender that is not an ImpressionMailPresenter.
                // Reading Tag on null then throws into the catch below, which logs and leaves all
                // state unchanged.
                m_fileHandler.Open((sender as ImpressionMailPresenter).Tag.ToString(), false, true);
                // The three steps after Open run only when Open returns without throwing. A failed
                // open leaves the flag, the delete button and the template entries as they were.
                isCurrentDocumentModel = false;
                btnDeleteMail.Visibility = Visibility.Visible;
                // The foreach casts every child of spModels to WordModelPresenter. Any other child
                // type throws mid-loop, leaving earlier entries inactive and later ones untouched,
                // and the exception is logged below.
                foreach (WordModelPresenter wdmp in spModels.Children)
                {
                    wdmp.Inactivate();
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "OpenModel", true);
            }
        }

    }

}
