using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Com.DocuSign.DSA.REST
{
    /// <summary>
    /// Sends one HTTP request and returns the response body as text. Despite the name of Post,
    /// the verb is taken from Type: GET and DELETE go out without a body, POST and PUT carry the
    /// PostItems either as a form (application/x-www-form-urlencoded) or, when an item has the
    /// empty name, that item's value as a raw JSON body.
    /// </summary>
    internal class FormSubmitter
    {
        internal enum FormMethodEnum
        {
            GET,
            POST,
            PUT,
            DELETE
        };

        private FormMethodEnum m_Type = FormMethodEnum.POST;
        private Dictionary<string, string> m_PostItems = new Dictionary<string, string>();
        private string m_Authorization = string.Empty;

        public FormMethodEnum Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public Dictionary<string, string> PostItems
        {
            get { return m_PostItems; }
        }

        /// <summary>
        /// Sent as the Authorization header value when not empty.
        /// </summary>
        public string Authorization
        {
            get { return m_Authorization; }
            set { m_Authorization = value; }
        }

        /// <summary>
        /// An HTTP error status (4xx/5xx) does not throw: its body is returned like any other, so
        /// the caller parses it as an error object. Failures with no response (name resolution,
        /// connection, TLS) still throw the WebException.
        /// </summary>
        public string Post(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = m_Type.ToString();
            if (!string.IsNullOrEmpty(m_Authorization))
            {
                request.Headers[HttpRequestHeader.Authorization] = m_Authorization;
            }

            if (m_Type == FormMethodEnum.POST || m_Type == FormMethodEnum.PUT)
            {
                string body;
                string rawJson;
                if (m_PostItems.TryGetValue(string.Empty, out rawJson))
                {
                    body = rawJson ?? string.Empty;
                    request.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    var form = new StringBuilder();
                    foreach (var item in m_PostItems)
                    {
                        if (form.Length > 0)
                        {
                            form.Append('&');
                        }
                        form.Append(WebUtility.UrlEncode(item.Key)).Append('=').Append(WebUtility.UrlEncode(item.Value ?? string.Empty));
                    }
                    body = form.ToString();
                    request.ContentType = "application/x-www-form-urlencoded";
                }

                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentLength = data.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
            }

            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    return ReadBody(response);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    throw;
                }
                using (WebResponse response = ex.Response)
                {
                    return ReadBody(response);
                }
            }
        }

        /// <summary>
        /// JSON is read as UTF-8 whatever charset the response names (HttpWebResponse assumes
        /// ISO-8859-1 when none is given).
        /// </summary>
        private static string ReadBody(WebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            {
                if (stream == null)
                {
                    return string.Empty;
                }
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
