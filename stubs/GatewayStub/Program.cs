// A plain stand-in for the payment gateway's XML API, which can't be had here: it answers each
// TxnReq that XML_InterFace posts with a TxnResp made from that request alone. No state, no totals, no TLS.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace GatewayStub
{
    public class Gateway
    {
        private static readonly string[] EchoedFields = { "MID", "TID", "TransType", "TraceNo", "RefNo", "Amount", "CardNo" };
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// The last TxnReq received, or null
        /// </summary>
        public XDocument LastRequest;

        /// <param name="prefix">loopback prefix, for example http://127.0.0.1:8080/</param>
        public Gateway(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XDocument request = null;
            try
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    request = XDocument.Parse(reader.ReadToEnd());
                }
            }
            catch (XmlException)
            {
            }
            if (request == null || request.Root.Name != "TxnReq")
            {
                context.Response.StatusCode = 400;
                context.Response.Close();
                return;
            }
            LastRequest = request;
            XElement response = new XElement("TxnResp");
            foreach (string name in EchoedFields)
            {
                XElement field = request.Root.Element(name);
                if (field != null)
                {
                    response.Add(new XElement(name, field.Value));
                }
            }
            response.Add(new XElement("RespCode", string.IsNullOrEmpty((string)request.Root.Element("MID")) ? "03" : "00"));
            byte[] body = Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", null) + response.ToString());
            context.Response.ContentType = "application/xml";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            Gateway gateway = new Gateway(args[0]);
            gateway.Start();
            Console.WriteLine("Gateway stand-in listening on " + args[0] + " (Ctrl+C stops it)");
            ManualResetEventSlim stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.Wait();
            gateway.Stop();
        }
    }
}
