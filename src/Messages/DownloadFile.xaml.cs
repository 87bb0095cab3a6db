using System.Windows;

namespace YoutubeProject.Messages
{
    /// <summary>
    /// Asks whether to download the YouTube link just copied.
    /// </summary>
    public partial class DownloadFile : Window
    {
        public bool downloadFile = false;

        public DownloadFile()
        {
            InitializeComponent();
        }

        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            downloadFile = true;
            Close();
        }
    }
}
