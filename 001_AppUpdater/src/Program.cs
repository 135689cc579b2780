/*
 * Opens the updater window built from the first three command-line arguments, and shows any
 * startup or run failure in a message box.
 */
using System;
using System.Windows.Forms;

namespace AppUpdater
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            try {
                // Fewer than three arguments makes the array index throw, which the catch below
                // reports like any other error.
                Application.Run(new AppUpdaterUI(args[0], args[1], args[2]));
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Erreur");
            }
        }
    }
}
