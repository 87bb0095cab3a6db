namespace YoutubeProject
{
    public static class GlobalClass
    {
        /// <summary>
        /// True until a registration key validates. A trial allows one download at a time.
        /// </summary>
        public static bool isTrial = true;
    }
}
