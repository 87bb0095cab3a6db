/*
 * Holds the about window; a link clicked in it is handed to the system to open by its URL, and if
 * that start throws, Internet Explorer is started with the same URL instead.
 */
using System;
using System.Windows;
using System.Windows.Navigation;

namespace YoutubeProject
{
    /// <summary>
    /// The program's name, its version and the vendor's site.
    /// </summary>
    public partial class ContactUS : Window
    {
        public ContactUS()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", e.Uri.AbsoluteUri));
            }
        }
    }
}
