using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using P7DataCenter;
using PodosatLogManager;
using P7DataCenter.Helpers;

namespace AlleVo.SecondaryControls.Mail
{
    /// <summary>
    /// Interaction logic for MailModel.xaml
    /// </summary>
    public partial class MailModel : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Modèle de mail en cours
        /// </summary>
        public MailModels CurrentModel { get; set; }
        #endregion //Public Propeties

        #region Constructor

        /// <summary>
        /// Consructeur
        /// </summary>
        /// <param name="model"></param>
        public MailModel(MailModels model)
        {
            InitializeComponent();
            CurrentModel = model;
        } 
        #endregion //Constructor

        #region Control Events
        
        /// <summary>
        /// Suppression du modèle de mail
        /// </summary>
        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
            {
                // The model is deleted through the data provider before the control leaves its
                // panel; cancelling the prompt changes nothing.
                PodosatDataProvider.DeleteMailModel(CurrentModel.Mamo_ID);
                (Parent as StackPanel).Children.Remove(this);
            }
        }

        /// <summary>
        /// Charge le contrôle 
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // CurrentModel must be non-null by load time.
            tbBody.Text = CurrentModel.Mamo_Body; 
            tbSubject.Text = CurrentModel.Mamo_Subject;
        }
        
        /// <summary>
        /// Selection du modèle de mail
        /// </summary>
        private void btnSelectMe_Click(object sender, RoutedEventArgs e)
        {
            // The event passes this control as sender, so handlers can read CurrentModel from it.
            if (Click != null)
                Click.Invoke(this);
        }
        #endregion //Control Events

        #region Events & Delegate

        /// <summary>
        /// Custom delegate with only a sender, unlike RoutedEventHandler; the transparent button
        /// covering the text raises it.
        /// </summary>
        public delegate void ClickEventHandler(object sender);

        /// <summary>
        /// Evénement de sélection du modèle
        /// </summary>
        public event ClickEventHandler Click;

        #endregion //Events & Delegate
    }
}
