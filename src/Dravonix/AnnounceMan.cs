/*
 * Fetches the localized announcement text stored under the announce.all key.
 */
namespace Dravonix
{
    public class AnnounceMan
    {
        public static string GetAnnounce()
        {
            return Locale.L("announce.all");
        }
    }
}
