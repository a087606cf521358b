/*
 * Starts the WPF application. It picks the interface language from the command-line arguments,
 * then runs a single main window held in a static property, and exits when that window closes.
 */
using System;
using System.Linq;
using System.Windows;

namespace Installator
{
    public enum LanguageTypes
    {
        cz = 0,
        en = 1
    }
    /// <summary>
    /// Hlavní trida celé aplikace.
    /// </summary>
    class Program
    {
        public static LanguageTypes Language;
        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        /// <param name="args">Parametry programu z příkazové řádky.</param>
        [STAThread]
        static void Main(string[] args)
        {
            // When both "cz" and "en" are given, "cz" wins because it is checked first; with
            // neither, Czech is the default.
            if (args.Contains("cz")) Language = LanguageTypes.cz;
            else if (args.Contains("en")) Language = LanguageTypes.en;
            else Language = LanguageTypes.cz;
            
            var app = new Application();

            // Closing the main window ends the application even if other windows are still open.
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            MainWindow = new MainWindow();

            app.Run(MainWindow);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        public static MainWindow MainWindow { get; set; }
    }
}
