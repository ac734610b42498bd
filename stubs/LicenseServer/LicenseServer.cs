/*
 * STAND-IN for the product-activation server, which cannot be had here. A small HTTP listener on
 * this machine that answers LicMan's SOAP calls GetLicensesOf, ActivateLicense and
 * GetAppDescription. It is a licence server, so it always refuses: it has no licences
 * (ErrorCode NoLicense), activates nothing and knows no application descriptions. Any other call
 * gets a SOAP fault.
 * Start: mono LicenseServer.exe [prefix], prefix by default http://127.0.0.1:8731/ProductActivation/
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace LicenseServer
{
    public class LicenseServer
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Ns = "http://www.vendor.example/webservices/productactivation";

        private HttpListener listener = new HttpListener();

        public LicenseServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            LicenseServer server = new LicenseServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8731/ProductActivation/");
            server.Start();
            Console.WriteLine("Licence server stand-in listening; press Enter to stop.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }

            XmlDocument request = new XmlDocument();
            request.XmlResolver = null;
            string method = null;
            try
            {
                request.Load(context.Request.InputStream);
                XmlElement body = request.DocumentElement["Body", Soap];
                method = body.FirstChild.LocalName;
            }
            catch (Exception)
            {
            }

            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", Soap);
                w.WriteStartElement("Body", Soap);
                if (method == "GetLicensesOf" || method == "ActivateLicense")
                {
                    w.WriteStartElement(method + "Response", Ns);
                    w.WriteStartElement(method + "Result", Ns);
                    w.WriteElementString("ErrorCode", Ns, "NoLicense");
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                else if (method == "GetAppDescription")
                {
                    w.WriteStartElement(method + "Response", Ns);
                    w.WriteEndElement();
                }
                else
                {
                    context.Response.StatusCode = 500;
                    w.WriteStartElement("Fault", Soap);
                    w.WriteElementString("faultcode", "soap:Client");
                    w.WriteElementString("faultstring", "Unknown call");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }

            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
