/*
 * Reads SiteName and SiteUrl from app settings into one shared static SiteConfig instance.
 */
using System.Configuration;
namespace EvreTix.Components
{
    public class SiteConfig
    {
        public static readonly SiteConfig SiteInfo = new SiteConfig();
        public string SiteName = ConfigurationManager.AppSettings["SiteName"];
        public string SiteUrl = ConfigurationManager.AppSettings["SiteUrl"];
    }
}
