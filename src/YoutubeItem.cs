using System.ComponentModel;

namespace YoutubeProject
{
    /// <summary>
    /// One row of the download list.
    /// </summary>
    public class YoutubeItem : INotifyPropertyChanged
    {
        private string progress;

        public YoutubeItem(string name, string downloadUrl, string progress, MyWebClient client, string basicURL, string extension)
        {
            Name = name;
            this.progress = progress;
            Client = client;
            BasicURL = basicURL;
            Extension = extension;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        /// <summary>
        /// The text of the Progress column. Setting it tells the bound list to show it.
        /// </summary>
        public string Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Progress"));
            }
        }

        public string BasicURL { get; private set; }

        public MyWebClient Client { get; private set; }

        public string Extension { get; private set; }
    }
}
