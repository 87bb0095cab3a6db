// Stand-in for the vendor's updater, which asks the vendor's server for a newer version.
// Neither the updater nor that server can be had, so this program ignores its arguments
// and exits at once.

namespace UpdateApp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
