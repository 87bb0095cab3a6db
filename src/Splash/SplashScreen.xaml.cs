using System.Windows;

namespace YoutubeProject.Splash
{
    /// <summary>
    /// Shown while the video's streams are looked up.
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
