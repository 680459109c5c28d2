/*
 * Fetches a page synchronously with a 3000 ms timeout and keeps the start of a 2xx body; any
 * exception, a timeout included, yields "". A single Read fills up to 80 characters, so the text
 * may be shorter even when the page is longer.
 */
using System;
using System.IO;
using System.Net;

public partial class CheckInternet
{
    /// <summary>
    /// Gives the first 80 characters of the page on a 2xx answer, and "" on any failure.
    /// </summary>
    public string GetHtmlFromUri(string resource)
    {
        string html = "";
        try
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
            req.Timeout = 3000;
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                if ((int)resp.StatusCode >= 200 && (int)resp.StatusCode < 300)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        char[] cs = new char[80];
                        int n = reader.Read(cs, 0, cs.Length);
                        html = new string(cs, 0, n);
                    }
                }
            }
        }
        catch (Exception)
        {
            return "";
        }
        return html;
    }
}
