/*
 * The stream's container, chosen from its MIME type; Unknown gives no extension.
 */
namespace YoutubeProject.youtube
{
    public enum VideoType
    {
        Mp4,
        WebM,
        Unknown
    }
}
