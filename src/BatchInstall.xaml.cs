/*
 * Lists every application as a check box and installs the checked ones one at a time.
 * InstallButton_Click collects the checked entries and calls InstallNext, which shows an Install
 * control for the current entry in Row0Border. The Exited event on that control's p member queues
 * InstallNext again, until the list runs out and the status grid returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Installator
{
    /// <summary>
    /// Interaction logic for BatchInstall.xaml
    /// </summary>
    public partial class BatchInstall : UserControl
    {
        private List<AppInfo> applications;
        private List<AppInfo> selectedApplications;
        /// <summary>
        /// Index of the next entry of selectedApplications to install; reset to zero at the start
        /// of each run.
        /// </summary>
        private int next;

        /// <summary>
        /// Layout comes from BatchInstall.xaml: install status grid above, application selection below.
        /// </summary>
        public BatchInstall(List<AppInfo> applications)
        {
            InitializeComponent();
            this.applications = applications;
            foreach (AppInfo application in applications)
            {
                // Boxes are added in the same order as applications, so InstallButton_Click can
                // match box i to application i.
                applicationsListBox.Items.Add(new CheckBox() { Content = application.AppName });
            }
        }

        private void CheckAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox checkBox in applicationsListBox.Items)
            {
                checkBox.IsChecked = true;
            }
        }

        private void ClearAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox checkBox in applicationsListBox.Items)
            {
                checkBox.IsChecked = false;
            }
        }

        private void InstallButton_Click(object sender, RoutedEventArgs e) // install the checked applications one after another
        {
            // Example: with A, B and C, and boxes 1 and 3 checked, the run gets A and C, in list
            // order.
            selectedApplications = applications.Where((a, i) => ((CheckBox)applicationsListBox.Items[i]).IsChecked == true).ToList();
            if (selectedApplications.Count == 0) return;
            MyGlobalTrash.massInstall = 1;
            installStatusGrid.ItemsSource = selectedApplications;
            installSelectionGrid.IsEnabled = false;
            next = 0;
            InstallNext();
        }

        private void InstallNext()
        {
            // Example: with two selected, the first call shows entry 0, the first Exited shows
            // entry 1, and the second Exited finds next equal to 2 and puts the status grid back
            // in place of the last Install control.
            if (next == selectedApplications.Count)
            {
                MyGlobalTrash.massInstall = 0;
                Row0Border.Child = installStatusGrid;
                installSelectionGrid.IsEnabled = true;
                return;
            }
            Install tw = new Install(selectedApplications[next], true);
            next++;
            tw.p.Exited += new EventHandler(install_Exited);
            Row0Border.Child = tw;
        }

        void install_Exited(object sender, EventArgs e)
        {
            // BeginInvoke runs InstallNext on this control's dispatcher, whichever thread raises
            // Exited, because InstallNext replaces UI children.
            this.Dispatcher.BeginInvoke(new Action(InstallNext));
        }
    }
}
