using System.Windows;

namespace YoutubeProject.Splash
{
    public static class Splasher
    {
        /// <summary>
        /// The window that ShowSplash shows and CloseSplash closes.
        /// </summary>
        public static Window Splash { get; set; }

        public static void ShowSplash()
        {
            Splash.Show();
        }

        public static void CloseSplash()
        {
            Splash.Close();
        }
    }
}
