/*
 * Tests DownloadUrlResolver against a local HTTP server. The server answers /watch with a fixed
 * watch page and any other path with a page that has no player data. The watch page lists four
 * formats, one with only a signatureCipher, so three streams should come back in page order, each
 * with its type, height, extension and the page's title.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using YoutubeProject.youtube;

namespace YoutubeProject.Tests
{
    public class DownloadUrlResolverTests : IDisposable
    {
        /// <summary>
        /// JObject.Load reads just the one object after the marker, so the braces in the title and
        /// the script text after the object don't disturb the parse; the é checks UTF-8 decoding.
        /// </summary>
        private const string watchPage = "<html><script>var ytInitialPlayerResponse = {"
            + "\"videoDetails\":{\"title\":\"Caf\u00e9 {live}\"},"
            + "\"streamingData\":{\"formats\":["
            + "{\"mimeType\":\"video/mp4; codecs=\\\"avc1\\\"\",\"height\":360,\"url\":\"http://media.test/360.mp4\"},"
            + "{\"mimeType\":\"video/mp4; codecs=\\\"avc1\\\"\",\"height\":720,\"url\":\"http://media.test/720.mp4\"},"
            + "{\"mimeType\":\"video/webm; codecs=\\\"vp8\\\"\",\"height\":480,\"url\":\"http://media.test/480.webm\"},"
            + "{\"mimeType\":\"video/mp4\",\"height\":1080,\"signatureCipher\":\"s=abc&url=http%3A%2F%2Fmedia.test%2F1080.mp4\"}"
            + "]}};var meta = {};</script></html>";

        private HttpListener listener = new HttpListener();
        private string baseUrl;

        public DownloadUrlResolverTests()
        {
            // Binding to port 0 makes the system pick a free loopback port, which is read and then
            // released for the HttpListener to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            baseUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();

            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // Serves one request at a time on a background task while the listener is listening.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Only the path decides the answer; the query v=abc is ignored.
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/watch" ? watchPage : "<html>No video</html>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test, so each test gets its own listener and
            // port, closed here.
            listener.Close();
        }

        [Fact]
        public void ListsTheStreamsWithADirectUrl()
        {
            VideoInfo[] videos = DownloadUrlResolver.GetDownloadUrls(baseUrl + "watch?v=abc").ToArray();

            Assert.Equal(new[] { "http://media.test/360.mp4", "http://media.test/720.mp4", "http://media.test/480.webm" },
                videos.Select(video => video.DownloadUrl).ToArray());
            Assert.Equal(new[] { VideoType.Mp4, VideoType.Mp4, VideoType.WebM }, videos.Select(video => video.VideoType).ToArray());
            Assert.Equal(new[] { 360, 720, 480 }, videos.Select(video => video.Resolution).ToArray());
            Assert.Equal(new[] { ".mp4", ".mp4", ".webm" }, videos.Select(video => video.VideoExtension).ToArray());
            Assert.All(videos, video => Assert.Equal("Caf\u00e9 {live}", video.Title));
        }

        [Fact]
        public void PageWithoutPlayerDataThrows()
        {
            // The answer to /other lacks the ytInitialPlayerResponse marker, so the resolver
            // throws before any JSON is read.
            Assert.Throws<InvalidOperationException>(() => DownloadUrlResolver.GetDownloadUrls(baseUrl + "other"));
        }
    }
}
