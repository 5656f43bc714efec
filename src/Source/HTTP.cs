/*
 * Sends an XML string as a UTF-8 POST body and hands back the response text through a ref
 * parameter. Post_XML reports the outcome as a bool. Each caught exception sets errormessage, is
 * written to the log file through Log.WriteLog, and makes the method return false instead of
 * rethrowing. The method changes process-wide ServicePointManager settings, so those settings stay
 * in force for later web requests in the process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Serialization;

namespace XML_InterFace
{
    class HTTP
    {
        public string rawmessage = "";
        private static string TAG = "HTTP";
        public static bool Post_XML(string URL, string requestmessage, int CommType, int Timeout, bool Mutual, string certname, string keypassword, ref string receivemessage, ref string errormessage)
        {
            try
            {
                // A CommType of 2 forces TLS 1.2. Any other value leaves the current protocol
                // setting as it is.
                if (CommType == 2)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                // The server certificate is accepted only when the platform reported no policy
                // errors. Because this callback is global, it also applies to every request made
                // afterwards.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                GC.Collect();
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.Method = "POST";
                // Timeout is given in seconds and converted to milliseconds, so 30 becomes 30000.
                httpWebRequest.Timeout = Timeout * 1000;
                httpWebRequest.UserAgent = "EFTAPI";
                httpWebRequest.ContentType = "application/xml";
                httpWebRequest.KeepAlive = false;
                // For mutual TLS, the certificate file named certname is loaded from the cert
                // subfolder of the current directory, opened with keypassword, and attached as the
                // client certificate.
                if (Mutual)
                {
                    Log.WriteLog(HTTP.TAG, "Start Get Cert");
                    X509Certificate2Collection x509Certificate2Collection = new X509Certificate2Collection();
                    x509Certificate2Collection.Add(new X509Certificate2("cert\\" + certname, keypassword));
                    httpWebRequest.ClientCertificates = x509Certificate2Collection;
                    Log.WriteLog(HTTP.TAG, "End Get Cert");
                }
                Console.WriteLine(requestmessage);
                byte[] bytes = Encoding.UTF8.GetBytes(requestmessage);
                // ContentLength must be the UTF-8 byte count, not the string length, because a
                // non-ASCII character takes several bytes.
                httpWebRequest.ContentLength = bytes.Length;
                Stream stream;
                try
                {
                    stream = httpWebRequest.GetRequestStream();
                }
                catch (Exception ex)
                {
                    errormessage = ex.Message;
                    Log.WriteLog(HTTP.TAG, ex.ToString());
                    return false;
                }
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
                HttpWebResponse httpWebResponse;
                try
                {
                    // HTTP error statuses arrive here as a WebException, so a non-success response
                    // returns false with the exception message.
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                catch (WebException ex)
                {
                    if (httpWebRequest != null)
                    {
                        httpWebRequest.Abort();
                    }
                    errormessage = ex.Message;
                    Log.WriteLog(HTTP.TAG, ex.ToString());
                    return false;
                }
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                // The response body is decoded with StreamReader's default UTF-8 encoding.
                receivemessage = streamReader.ReadToEnd();
                streamReader.Close();
                httpWebResponse.Close();
                httpWebRequest.Abort();
                return true;
            }
            catch (Exception ex)
            {
                errormessage = ex.Message;
                Log.WriteLog(HTTP.TAG, ex.ToString());
                return false;
            }
        }
    }
}
