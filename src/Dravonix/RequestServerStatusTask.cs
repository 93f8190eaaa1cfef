/*
 * Fetches a server status text with a blocking HTTP GET and hands it to a callback.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using LANRAREL.Common;

namespace Dravonix
{
    public class RequestServerStatusTask : Runnable
    {
        private readonly string statusServerUrl;
        private readonly Action<string> OnGetStatus;
        
        public RequestServerStatusTask(string statusServerUrl, Action<string> OnGetStatus)
        {
            this.statusServerUrl = statusServerUrl;
            this.OnGetStatus = OnGetStatus;
        }
        
        public override void run()
        {
            // Content stays null when the URL is null or the request throws, and the callback
            // still runs with null in both cases.
            string content = null;
            if (statusServerUrl != null)
            {
                try
                {
                    HttpWebRequest req = WebRequest.Create(statusServerUrl) as HttpWebRequest;
                    req.Method = "GET";
                    HttpWebResponse rep = req.GetResponse() as HttpWebResponse;
                    using (Stream stream = rep.GetResponseStream())
                    {
                        // The whole body is decoded as UTF-8 into one string.
                        StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                        content = sr.ReadToEnd();
                    }
                    LogMan.Log("Server status:{0}", content);
                }
                catch (Exception e)
                {
                    LogMan.Warning("Commitor.RequestServerStatus():{0}", e.ToString());
                }
            }
            OnGetStatus(content);
        }
    }
}
