/*
 * Fetches a URL's body as a string through a new WebClient per call, set to UTF-8 and disposed
 * even when the download throws.
 */
using System.Net;
using System.Text;

namespace DH.FC.WEBDOWN
{
    /// <summary>
    /// 下载网页内容；WebClient 使用系统代理（http_proxy）
    /// </summary>
    public class DownloadHelper
    {
        public static string DownloadString(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
