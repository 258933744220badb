#region

using System;
using System.Collections.Generic;
using System.Text;

#endregion

namespace DrasaNia.Framework
{
    /// <summary>
    /// Parses query-style parameter strings into ZinParam lists and builds raw HTTP response text
    /// with a status line, a few headers and the body.
    /// </summary>
    public static class HtmlHelper
    {
        public static List<ZinParam> GetParamList(string request, string body, string splitor="&")
        {
            var list = new List<ZinParam>();
            list.AddRange(ParseParam(request, splitor));
            // Request and body parameters are combined as they are, so a key present in both
            // appears twice.
            list.AddRange(ParseParam(body, splitor));
            return list;
        }

        public static List<ZinParam> ParseParam(string data, string splitor = "&")
        {
            var parts = data.SplitTrim(splitor);

            var list = new List<ZinParam>();
            foreach (var part in parts)
            {
                var pairs = part.SplitTrim("=");
                var key = pairs[0].Trim();
                var value = pairs.Length > 1 ? pairs[1] : string.Empty;
                var zp = new ZinParam(key, value);
                // Removing any earlier entry with the same key makes the last occurrence win, so
                // "a=1&a=2" yields one entry with value "2".
                list.RemoveAll(p => p.Key == key);
                list.Add(zp);
            }
            return list;
        }

        public static string GetHtmlString(string htmlContent, int iTotBytes, string sStatusCode = " 200 OK", string sHttpVersion= "HTTP/1.1", string sMIMEHeader = "text/html;charset=utf-8")
        {
            //Build a standard HTTP response header
            var sb = new StringBuilder();
            sb.Append(sHttpVersion).Append(sStatusCode).Append("\r\n");
            sb.Append("Server: cx1193719-b\r\n");
            sb.Append("Content-type: ").Append(sMIMEHeader).Append("\r\n");
            sb.Append("Accept-Ranges: bytes\r\n");
            // The blank line after Content-Length ends the headers; the length is the caller's
            // iTotBytes and is not computed from htmlContent.
            sb.Append("Content-Length:").Append(iTotBytes).Append("\r\n\r\n");
            sb.Append(htmlContent);
            return sb.ToString();
        }
    }

}
