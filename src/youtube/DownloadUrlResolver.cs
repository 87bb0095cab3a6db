using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace YoutubeProject.youtube
{
    public static class DownloadUrlResolver
    {
        private const string playerResponse = "ytInitialPlayerResponse = ";

        /// <summary>
        /// Downloads the watch page at url and lists the streams of its player data that have a
        /// direct URL. Throws when the page holds no player data.
        /// </summary>
        public static IEnumerable<VideoInfo> GetDownloadUrls(string url)
        {
            string page;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                page = client.DownloadString(url);
            }

            int start = page.IndexOf(playerResponse, StringComparison.Ordinal);
            if (start < 0)
                throw new InvalidOperationException("The page holds no player data: " + url);

            JObject player;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(page.Substring(start + playerResponse.Length))))
            {
                player = JObject.Load(reader);
            }

            string title = (string)player.SelectToken("videoDetails.title");
            List<VideoInfo> videos = new List<VideoInfo>();

            foreach (JToken format in player.SelectToken("streamingData.formats") ?? new JArray())
            {
                // Entries with only a signatureCipher have no URL that can be downloaded.
                string downloadUrl = (string)format["url"];
                if (downloadUrl == null)
                    continue;

                string mimeType = (string)format["mimeType"] ?? "";
                VideoType type = mimeType.StartsWith("video/mp4") ? VideoType.Mp4
                    : mimeType.StartsWith("video/webm") ? VideoType.WebM
                    : VideoType.Unknown;

                videos.Add(new VideoInfo(type, (int?)format["height"] ?? 0, title, downloadUrl));
            }

            return videos;
        }
    }
}
