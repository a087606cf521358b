/*
 * Downloads an XML list of applications into config.xml, parses it through XMLHelper into AppInfo
 * records, and builds the main menu with one submenu per category and one item per application,
 * each with a locally cached icon. Choosing an item puts an Install control into Row0Border. That
 * control downloads a script and an installer into the Data folder, runs the script with the
 * installer path as its argument, and reports completion when the process exits. Static int flags
 * on MyGlobalTrash are shared between the window and every Install control to coordinate mass
 * install, cancelling and installs started from search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Threading;
using System.Net;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Media.Animation;

namespace Installator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Update overwrites config.xml in the working directory with whatever bytes this address
        /// returns, without checking them.
        /// </summary>
        private const string CONFIG_URL = "http://config.example/config/configeng.xml";
        private List<AppInfo> applications;
        /// <summary>
        /// The constructor assigns a handler that does nothing with the argument.
        /// </summary>
        internal static ProcessArgDelegate ProcessArg;

        internal delegate void ProcessArgDelegate(string arg);

        public MainWindow()
        {
            ProcessArg = arg =>
                { 
                };
            Initialized += (sender, e) =>
                {
                    Application.Current.Resources.Remove(WpfSingleInstance.StartArgKey);
                };
            InitializeComponent();

            // Order matters: Update must run before ReadConfig so the fresh download is parsed,
            // and ReadConfig must fill applications before MakeMenu reads it. Update swallows
            // errors here, so if the server is unreachable the previous config.xml, or the empty
            // one XMLHelper creates, is used.
            Update();
            ReadConfig();
            MakeMenu();
        }

        /// <summary>
        /// DownloadData returns all bytes before anything is written, so a failed download leaves
        /// the old file untouched. With rethrow false every error is ignored; the update command
        /// passes true so it can report the failure.
        /// </summary>
        void Update(bool rethrow = false)
        {
            try
            {
                var webClient = new WebClient();
                File.WriteAllBytes("config.xml", webClient.DownloadData(new Uri(CONFIG_URL)));
            }
            catch { if (rethrow) throw; }
        }

        private void MakeMenu()
        {
                DownloadIcons();
                // Categories are inserted from index 2, after the first two static items, in the
                // order Distinct yields them. For example, categories A and B land at indices 2
                // and 3. The removal loop in CommandBinding_UpdateApp relies on this layout.
                int i=2;
                List<MenuItem> cats=new List<MenuItem>();
                foreach (string category in applications.Select(a => a.CategoryName).Distinct())
                {
                    MenuItem menuItem = new MenuItem() { Header = category };
                    menuItem.Icon = new Image() { Source = new BitmapImage(new Uri("folder.png", UriKind.Relative)), SnapsToDevicePixels = true };
                    menuItem.Height = 25;
                    menuItem.FontSize = 12;
                    cats.Add(menuItem);
                    MainMenu.Items.Insert(i, menuItem);
                    i++;
                }
                foreach (MenuItem category in cats)
                {
                    // Applications are matched to their submenu by comparing CategoryName with the
                    // header string.
                    foreach (AppInfo pr in applications.Where(a => a.CategoryName == (string)category.Header))
                    {
                       
                        MenuItem menuItem = new MenuItem() { Header = pr.AppName };
                        // This must build the same name DownloadIcons saved: AppName "Foo" with an
                        // Icon URL ending in "foo.png" gives Icons/Foo.png.
                        menuItem.Icon = new Image() { Source = new BitmapImage(new Uri(Path.GetFullPath("Icons/" + pr.AppName + Path.GetExtension(pr.Icon)))), SnapsToDevicePixels = true };
                        menuItem.Height = 20;
                        menuItem.Click += menuItem_Click;
                        category.Items.Add(menuItem);
                    }
                }
           }

        /// <summary>
        /// Only icons not already on disk are fetched, so a cached icon is kept even if its URL
        /// changes but the name and extension do not. Each failure is swallowed so one bad URL does
        /// not stop the rest. The Icons folder must already exist, or every download throws and is
        /// ignored.
        /// </summary>
        private void DownloadIcons()
        {
            var webClient = new WebClient();
            string path;
            foreach (AppInfo pr in applications)
            {
                path = "Icons/" + pr.AppName + Path.GetExtension(pr.Icon);
                if (!File.Exists(path))
                {
                    try
                    {
                        webClient.DownloadFile(new Uri(pr.Icon), @"Icons\" + pr.AppName + Path.GetExtension(pr.Icon));
                    }
                    catch { }
                 } 
            }
        }

        /// <summary>
        /// Waits one second, detaches itself from the sending client, clears the content and closes
        /// the window.
        /// </summary>
        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            System.Threading.Thread.Sleep(1000);
            ((WebClient)sender).DownloadFileCompleted -= new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
            Row0Border.Child = null;
            Close();
        }
      
        /// <summary>
        /// Constructing XMLHelper creates an empty config.xml if none exists, so a missing file
        /// yields an empty list rather than an error.
        /// </summary>
        private void ReadConfig() // read config
        {
                XMLHelper reader = new XMLHelper();
                applications = reader.ReadConfigFile();
    }

        public void menuItem_Click(object sender, RoutedEventArgs e)
        {
            // Menu clicks are ignored entirely while a mass install has the flag set.
            if (MyGlobalTrash.massInstall != 1)
            { 
            Row0Border.Child = null;
            this.Height = 135;
            this.Width = 400;
            // Looks up the application by header text. Duplicate names resolve to the first entry,
            // and First throws if there is no match.
            AppInfo selectedApplication = applications.Where(a => a.AppName == (string)((MenuItem)sender).Header).First();
            this.WindowStyle = WindowStyle.ToolWindow;
            this.Title = selectedApplication.AppName;
            // The search flag is one-shot. It is cleared here, and the Install control gets
            // batchInstall true, so the download starts at once instead of waiting for the Install
            // button.
            if (MyGlobalTrash.search == 1)
            {
                MyGlobalTrash.search = 0;
                Install tw = new Install(selectedApplication, true);
                Row0Border.Child = tw;
            }
            else
            {
                Install tw = new Install(selectedApplication, false);
                Row0Border.Child = tw;
            }
            this.Visibility = Visibility.Visible;
            }
        }

        private void CommandBinding_ExitApp(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void CommandBinding_OpenBatchInstall(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Row0Border.Child = null;
            this.Height = 400;
            this.Width = 400;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.Title = "Mass install";
            BatchInstall tempUI = new BatchInstall(applications);
            Row0Border.Child = tempUI;
            this.Visibility = Visibility.Visible;

        }
        private void CommandBinding_UpdateApp(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                // If the download throws, the menu stays untouched and the failure message is
                // shown. Errors from ReadConfig or MakeMenu also end in that message.
                Update(true);
                // Removes indices Count-7 down to 2, keeping the first two and the last six static
                // items. For example, 2 leading items, 3 categories and 6 trailing items make 11
                // items, so indices 4, 3 and 2 are removed. Counting downward keeps the lower
                // indices stable.
                for (int i = MainMenu.Items.Count - 7; i > 1; i--)
                {
                    MainMenu.Items.RemoveAt(i);
                }
                ReadConfig();
                MakeMenu();
                MessageBox.Show("Update has been successfully completed.");
            }
            catch { MessageBox.Show("Failed to update the program. Server is unavailable. Try to update later."); }

        }

        private void CommandBinding_Search(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Row0Border.Child = null;
            this.Height = 600;
            this.Width = 400;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.Title = "Search";
            Search tempUI = new Search(applications);
            Row0Border.Child = tempUI;
            // The handler detaches itself after its first use.
            tempUI.InstallClicked += new EventHandler(searchUI_InstallClicked);
            this.Visibility = Visibility.Visible;

        }

        void searchUI_InstallClicked(object sender, EventArgs e)
        {
            // Requires a selected item; with none, SelectedItem is null and the cast chain throws.
            string name = (string)((ListBoxItem)((Search)sender).resultListBox.SelectedItem).Content;
          
            // Reuses the menu handler by wrapping the name in a throwaway MenuItem, since that
            // handler reads only the sender's Header.
            menuItem_Click(new MenuItem() { Header = name }, null);
            
            ((Search)sender).InstallClicked -= new EventHandler(searchUI_InstallClicked);
        }

        private void CommandBinding_OpenAboutBox(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Cancels the close and only hides the window, detaching any Install or Search control;
        /// the command handlers make it visible again.
        /// </summary>
        private void Window_Closing_1(object sender, CancelEventArgs e)
        {
            Row0Border.Child = null;
            this.Visibility = Visibility.Hidden;
            e.Cancel = true;
          
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            About about=new Installator.About();
            
            about.Show();
        }
       
    }


    /// <summary>
    /// Its constructor guarantees config.xml exists with an empty config root before any read.
    /// </summary>
    class XMLHelper
    {
        private string path = "config.xml";
        public XMLHelper()
        {
            createConfigFileIfNotExist();
            
        }
        public List<AppInfo> ReadConfigFile()
        {
            List<AppInfo> readedApplications = new List<AppInfo>();
            XDocument xconfig = XDocument.Load(path);
            // Takes application elements at any depth. All five attributes are required: a missing
            // one makes Attribute return null and aborts the whole read with an exception.
            foreach (XElement application in xconfig.Descendants("application"))
            {
                readedApplications.Add(new AppInfo()
                { 
                CategoryName = application.Attribute("category").Value,
                AppName = application.Attribute("name").Value,
                EXE = application.Attribute("exe").Value,
                BAT = application.Attribute("bat").Value,
                Icon = application.Attribute("icon").Value,
              
                });
                
            }
            return readedApplications;

        }
    
        private void createConfigFileIfNotExist()
        {
            if (!File.Exists(path))
            {
                using (XmlWriter writer = XmlWriter.Create(path))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("config");
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
        }
    }
    /// <summary>
    /// Int flags where 1 means set, shared statically. massInstall blocks menu clicks and hides
    /// Install buttons; otmena cancels the download at the next progress event; search makes the
    /// next menu click start installing immediately.
    /// </summary>
    class MyGlobalTrash
    {
        public static int massInstall;
        public static int otmena;
        public static int search;
        public static void MiGlobalFunction(){}
    }
    /// <summary>
    /// Interaction logic for install.xaml
    /// </summary>
    public partial class Install : UserControl
    {
   
        /// <summary>
        /// The same client first downloads the script synchronously and then the installer
        /// asynchronously; WebClient runs one operation at a time, so that sequence must be kept.
        /// </summary>
        public WebClient wc { get; private set; }
        public Process p = new Process();
        private AppInfo application;
        /// <summary>
        /// When batchInstall is true, installation starts from the constructor with null arguments,
        /// which installButton_Click does not use.
        /// </summary>
        public Install(AppInfo application, bool batchInstall = false)
        {
            InitializeComponent();
            wc = new WebClient();
            labelTextBlock.Text = "Installing " + application.AppName;
            this.application = application;
            if (MyGlobalTrash.massInstall == 1)
            {
                cancelButton.Visibility = Visibility.Hidden;
                installButton.Visibility = Visibility.Hidden;
            }
            // Cancel stays disabled until installation starts, and the OK button stays hidden
            // until the process exits.
            cancelButton.IsEnabled = false;
            ok.Visibility = Visibility.Hidden;
            if (batchInstall)
            {
                this.installButton_Click(null, null);
            }
        }
    
        private void installButton_Click(object sender, RoutedEventArgs e) // Start installation
        {
            installButton.IsEnabled = false;
            cancelButton.IsEnabled = true;
            try
            {
                // Uses the installer name with its extension swapped for the script's. For
                // example, setup.exe with a .bat script gives setup.bat and setup.exe, both saved
                // under Data, which must exist. Replace removes every occurrence of the extension
                // text in the name.
                string fileBat = Path.GetFileName(application.EXE).Replace(Path.GetExtension(application.EXE), "") + Path.GetExtension(application.BAT);
                string fileEXE = Path.GetFileName(application.EXE);
           
                    labelTextBlock.Text = "Downloading " + application.AppName;
                    // This synchronous download blocks the UI thread. The handlers are attached
                    // before the async call so that no progress or completion event is missed.
                    wc.DownloadFile(new Uri(application.BAT), @"Data\" + fileBat);
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                    wc.DownloadFileAsync(new Uri(application.EXE), @"Data\" + fileEXE);
                   
          
            }
            catch
            { labelTextBlock.Text = "Error download"; };
        }

        /// <summary>
        /// Runs the script with the installer path as its single argument, in a hidden window. The
        /// Exited handler is attached before Start, and EnableRaisingEvents must be true for it to
        /// fire.
        /// </summary>
        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            { labelTextBlock.Text = "Error download"; return; }
            try
            {
                    labelTextBlock.Text = "Installing " + application.AppName;
                    // Recomputed exactly as in installButton_Click so the names match the saved
                    // files.
                    string fileBat = Path.GetFileName(application.EXE).Replace(Path.GetExtension(application.EXE), "") + Path.GetExtension(application.BAT);
                    string fileEXE = Path.GetFileName(application.EXE);
                    ProcessStartInfo st = new ProcessStartInfo
                        (@"Data\" + fileBat, @"Data\" + fileEXE);
                    
                    p.StartInfo = st;
                    p.Exited += new EventHandler(processExited);
                    p.EnableRaisingEvents = true;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
            }
            catch { labelTextBlock.Text = "Error install"; }
       }
       
        /// <summary>
        /// Exited is raised off the UI thread, so UI changes are posted through the Dispatcher at
        /// ApplicationIdle priority. Completion is shown whatever the exit code.
        /// </summary>
        public void processExited(object sender, EventArgs e)
        {
            p.Dispose();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                labelTextBlock.Text = "Installation Complete";
                ok.Visibility = Visibility.Visible;
                installButton.Visibility = Visibility.Hidden;
                cancelButton.Visibility = Visibility.Hidden;
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
          }
       


        public void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) // progress DOWNLOAD
        {
            progressBar.Value = e.ProgressPercentage;
            int totalSize;
            // Integer division by 1024: 1536000 bytes shows as 1500 Kb. An unknown total of -1
            // shows as 0.
            int bytesIn = (int)e.BytesReceived / 1024;
            totalSize = (int)e.TotalBytesToReceive / 1024;
            labelsize.Text = bytesIn.ToString() + "Kb /" + totalSize.ToString() + " Kb";

            // Cancellation is checked only when a progress event arrives. The completion handler
            // is removed first so the cancelled download never shows an error or runs the script.
            // Clearing massInstall re-enables menu clicks.
            if (MyGlobalTrash.otmena == 1) 
                    {
                        wc.DownloadFileCompleted -= new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                        wc.CancelAsync();
                        MyGlobalTrash.massInstall = 0;
         
                    }

        }

        private void cancelButton_Click(object sender, RoutedEventArgs e) // Cancel
        {
            // Acts only while the asynchronous download is running. After that, Cancel does
            // nothing and a running script is not stopped.
            if (wc.IsBusy)
            {
                wc.DownloadFileCompleted -= new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                wc.CancelAsync();
                Application.Current.MainWindow.Close();
            }
        }

        /// <summary>
        /// Closes the application's main window.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.Close();
        }
    }
}
