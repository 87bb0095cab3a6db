using System.Windows.Controls;
using System.Windows.Input;

namespace YoutubeProject
{
    /// <summary>
    /// The tray balloon shown when a download ends. A click opens the download folder.
    /// </summary>
    public partial class PopUpWindowNotification : UserControl
    {
        private string saveTo;

        public PopUpWindowNotification(string title, string saveTo)
        {
            InitializeComponent();
            this.saveTo = saveTo;
            textBlockTitle.Text = "The video \"" + title + "\" is downloaded.";
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(saveTo);
            }
            catch { }
        }
    }
}
