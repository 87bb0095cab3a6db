namespace YoutubeProject.youtube
{
    /// <summary>
    /// One stream of a video page that holds sound and picture in one file.
    /// </summary>
    public class VideoInfo
    {
        public VideoInfo(VideoType videoType, int resolution, string title, string downloadUrl)
        {
            VideoType = videoType;
            Resolution = resolution;
            Title = title;
            DownloadUrl = downloadUrl;
        }

        public VideoType VideoType { get; private set; }

        /// <summary>
        /// The picture height.
        /// </summary>
        public int Resolution { get; private set; }

        public string Title { get; set; }

        public string DownloadUrl { get; private set; }

        public string VideoExtension
        {
            get
            {
                switch (VideoType)
                {
                    case VideoType.Mp4:
                        return ".mp4";
                    case VideoType.WebM:
                        return ".webm";
                    default:
                        return "";
                }
            }
        }
    }
}
