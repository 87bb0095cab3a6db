using System.Windows;

namespace YoutubeProject.Messages
{
    /// <summary>
    /// Asks what to do when the download folder already holds a file of the video's name.
    /// </summary>
    public partial class FileAlreadyExists : Window
    {
        public bool doModification = false;
        public bool replace = false;
        public string NameFile;

        public FileAlreadyExists(string name)
        {
            InitializeComponent();
            textBoxName.Text = name;
        }

        private void buttonReplace_Click(object sender, RoutedEventArgs e)
        {
            doModification = true;
            replace = true;
            Close();
        }

        private void buttonRename_Click(object sender, RoutedEventArgs e)
        {
            doModification = true;
            replace = false;
            NameFile = textBoxName.Text;
            Close();
        }
    }
}
