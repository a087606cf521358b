/*
 * Filters the application names by the search box text, ignoring case, so "edit" finds "Editor".
 * Every text change rebuilds the list. A click on install with a result selected raises
 * InstallClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Installator
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : UserControl
    {
        public event EventHandler InstallClicked;
        private List<AppInfo> applications;

        public Search(List<AppInfo> applications)
        {
            InitializeComponent();
            this.applications = applications;
            // Called with nulls only to fill the list at start. With empty text every name
            // matches, because any string contains the empty string.
            searchTextBox_TextChanged(null, null);
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e) // applications whose name holds the text
        {
            resultListBox.Items.Clear();
            foreach (AppInfo application in applications.Where(a => a.AppName.Contains(searchTextBox.Text, StringComparison.CurrentCultureIgnoreCase)))
            {
                resultListBox.Items.Add(new ListBoxItem() { Content = application.AppName });
            }
        }

        private void installButton_Click(object sender, RoutedEventArgs e)
        {
            if (resultListBox.SelectedItem != null)
            {
                MyGlobalTrash.search = 1;
                // The event carries EventArgs.Empty, so it does not itself say which result was
                // chosen.
                InstallClicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
