using System.Net;

namespace YoutubeProject
{
    /// <summary>
    /// A WebClient that keeps the page URL its download was started from, so that the completion
    /// handler can find its row.
    /// </summary>
    public class MyWebClient : WebClient
    {
        public string basicURL;

        public MyWebClient(string basicURL)
        {
            this.basicURL = basicURL;
        }
    }
}
