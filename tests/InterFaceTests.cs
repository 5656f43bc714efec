/*
 * Integration tests that drive InterFace against the GatewayStub Gateway on a loopback port. Each
 * test checks the XML the gateway last received (Sent) and what GetResponse reports. Every test
 * instance picks a free port, starts the gateway and writes config.ini with TraceNo 000041 and
 * Mutual false, and Dispose stops the gateway. InterFace reads config.ini from the working
 * directory, so the assembly attribute turns off parallel runs. Several tests reread config.ini
 * through Ini to check that TraceNo advances after a success and stays put after a failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using GatewayStub;
using Xunit;

// the tests share config.ini in the working directory
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XML_InterFace.Tests
{
    public class InterFaceTests : IDisposable
    {
        private readonly string url;
        private readonly Gateway gateway;

        // starts the gateway stand-in on a free loopback port and writes the config.ini that InterFace reads
        public InterFaceTests()
        {
            url = "http://127.0.0.1:" + FreePort() + "/";
            gateway = new Gateway(url);
            gateway.Start();
            WriteConfig("000041", "false", "");
        }

        public void Dispose()
        {
            gateway.Stop();
        }

        private static int FreePort()
        {
            // Port 0 makes the OS choose an unused port, and stopping the probe releases that port
            // for the listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void WriteConfig(string traceNo, string mutual, string certName)
        {
            // The section name GW must match the first argument that Connect passes to initialize,
            // or InterFace would look in another section.
            File.WriteAllText("config.ini", "[GW]\nTraceNo=" + traceNo + "\nMutual=" + mutual + "\nclient_cert_name=" + certName + "\nkey_password=secret\n");
        }

        private InterFace Connect(string paymentType, string mid = "M0001")
        {
            InterFace api = new InterFace();
            api.initialize("GW", mid, "T01", url, 1, 5, paymentType);
            return api;
        }

        private XElement Sent
        {
            // This gives the most recent request of the current test and throws a
            // NullReferenceException if the gateway has received nothing.
            get { return gateway.LastRequest.Root; }
        }

        private static XML_Resp Response(InterFace api, out string errormessage)
        {
            XML_Resp xml_resp = null;
            string RawRequest = "", RawResponse = "";
            errormessage = "";
            // GetResponse fills the ref arguments with the outcome of the last call. This overload
            // keeps only the parsed response and the error message.
            api.GetResponse(ref xml_resp, ref RawRequest, ref RawResponse, ref errormessage);
            return xml_resp;
        }

        private static XML_Resp Response(InterFace api)
        {
            string errormessage;
            return Response(api, out errormessage);
        }

        private static XML_Req TwoItemCart()
        {
            XML_Req shopcarts = new XML_Req();
            shopcarts.ProductID = "P1,P2";
            shopcarts.ProductName = "Tea,Cake";
            shopcarts.Quantity = "2,1";
            shopcarts.UnitPrice = "300,450";
            shopcarts.ProductCate = "Drink,Food";
            shopcarts.PC2 = "a,b";
            shopcarts.PC3 = "c,d";
            return shopcarts;
        }

        private static void AssertCart(XElement request)
        {
            XElement product = request.Element("product");
            Assert.Equal("2", (string)product.Element("NumOfProduct"));
            Assert.Equal(new[] { "P1", "P2" }, product.Elements("ShopCart").Select(c => (string)c.Element("ProductID")));
            // This checks the order of elements within the last ShopCart: after ProductID it
            // expects name, quantity, unit price, category, PC2 and PC3. Each comma-separated
            // field is split by position, so index 1 gives Cake, 1, 450, Food, b, d.
            Assert.Equal(new[] { "Cake", "1", "450", "Food", "b", "d" }, product.Elements("ShopCart").Last().Elements().Skip(1).Select(e => e.Value));
        }

        [Fact]
        public void Sale_PayMe_SendsCartOrdDescAndTraceNo_AndAdvancesTraceNo()
        {
            InterFace api = Connect("PayMe");
            Assert.True(api.SALE("BAR1", "750", "ECR1", "tea and cake", 2, TwoItemCart()));
            Assert.Equal("SALE", (string)Sent.Element("TransType"));
            // The trace number comes from config.ini, 000041, and after a successful SALE the
            // stored value must be 000042.
            Assert.Equal("000041", (string)Sent.Element("TraceNo"));
            Assert.Equal("BAR1", (string)Sent.Element("CardNo"));
            AssertCart(Sent);
            Assert.Equal("tea and cake", (string)Sent.Element("OrdDesc"));
            XML_Resp xml_resp = Response(api);
            Assert.Equal("00", xml_resp.RespCode);
            Assert.Equal("Success", xml_resp.respondText);
            Assert.Equal("000041", xml_resp.TraceNo);
            Assert.Equal("000042", new Ini("config.ini").GetValue("GW", "TraceNo"));
        }

        [Fact]
        public void Sale_UnionPay_SendsQrCodeAndNoCardNo()
        {
            InterFace api = Connect("UnionPay");
            // For UnionPay the first argument must travel as QrCode and not as CardNo. Here the
            // call has an empty description, a count of zero and no cart.
            Assert.True(api.SALE("QR1", "750", "ECR1", "", 0, null));
            Assert.Equal("QR1", (string)Sent.Element("QrCode"));
            Assert.Null(Sent.Element("CardNo"));
            Assert.Equal("SALE", Response(api).TransType);
        }

        [Theory]
        [InlineData("Alipay")]
        [InlineData("Wechat")]
        public void Sale_AlipayWechat_SendsCardNoAndErcrfn(string paymentType)
        {
            InterFace api = Connect(paymentType);
            Assert.True(api.SALE("BAR1", "750", "ECR1", "", 0, null));
            Assert.Equal("BAR1", (string)Sent.Element("CardNo"));
            // For Alipay and Wechat the ECR reference, the third argument, is expected in ERCRFN.
            Assert.Equal("ECR1", (string)Sent.Element("ERCRFN"));
            Assert.Equal("00", Response(api).RespCode);
        }

        [Fact]
        public void Auth_PayMe_SendsCart()
        {
            InterFace api = Connect("PayMe");
            Assert.True(api.AUTH(750, "ECR1", "hold", 2, TwoItemCart()));
            Assert.Equal("AUTH", (string)Sent.Element("TransType"));
            AssertCart(Sent);
            Assert.Equal("AUTH", Response(api).TransType);
        }

        [Fact]
        public void EchoTest_ReturnsResultThroughRef()
        {
            InterFace api = Connect("PayMe");
            XML_Resp xml_resp = null;
            // ECHOTEST hands back its result through the ref argument, and GetResponse still
            // reports the same call afterwards.
            Assert.True(api.ECHOTEST(0, ref xml_resp));
            Assert.Equal("TEST_CNN", (string)Sent.Element("TransType"));
            Assert.Equal("00", xml_resp.RespCode);
            Assert.Equal("Success", Response(api).respondText);
        }

        [Fact]
        public void Reversal_SendsCallersRefNoAndTraceNo()
        {
            InterFace api = Connect("PayMe");
            Assert.True(api.REVERSAL("BAR1", 750, "REF123", "000007"));
            Assert.Equal("REVERSAL", (string)Sent.Element("TransType"));
            Assert.Equal("REF123", (string)Sent.Element("RefNo"));
            Assert.Equal("000007", Response(api).TraceNo);
        }

        [Theory]
        [InlineData("PayMe", "OldTraceNo")]
        [InlineData("UnionPay", "OrignalTraceNo")]
        public void Void_SendsOriginalTraceNo(string paymentType, string field)
        {
            InterFace api = Connect(paymentType);
            Assert.True(api.Void("BAR1", 750, "000007"));
            Assert.Equal("VOID", (string)Sent.Element("TransType"));
            // The element that holds the original trace number is named by payment type. The
            // response TraceNo of 000041 shows that Void still sends the configured trace number
            // as TraceNo.
            Assert.Equal("000007", (string)Sent.Element(field));
            Assert.Equal("000041", Response(api).TraceNo);
        }

        [Theory]
        [InlineData("123456789012", "OrignalRefNo,OrignalApprovedNo")]
        [InlineData("12345678901234567890", "OrignalVoucherNo")]
        public void Refund_UnionPay_SendsOriginalByRrnLength(string RRN, string fields)
        {
            InterFace api = Connect("UnionPay");
            Assert.True(api.REFUND(RRN, 750, "ECR1", "APP1"));
            Assert.Equal("REFUND", (string)Sent.Element("TransType"));
            Assert.Equal(fields.Split(','), Sent.Elements().Where(e => e.Name.LocalName.StartsWith("Orignal")).Select(e => e.Name.LocalName));
            Assert.Equal("00", Response(api).RespCode);
        }

        [Fact]
        public void AdminRefund_SendsOldTid()
        {
            InterFace api = Connect("PayMe");
            Assert.True(api.ADMIN_REFUND("REF123", 750, "ECR1", "T09"));
            Assert.Equal("ADM_REFUND", (string)Sent.Element("TransType"));
            Assert.Equal("T09", (string)Sent.Element("OldTID"));
            Assert.Equal("REF123", (string)Sent.Element("OldRefNo"));
            Assert.Equal("00", Response(api).RespCode);
        }

        [Fact]
        public void Query_WithoutRrn_ForAuth_SendsEntryModeAndNoOldRefNo()
        {
            InterFace api = Connect("PayMe");
            // With a null RRN and true, the request must carry EntryMode 052 and no OldRefNo. The
            // second call, with an RRN and false, must do the reverse, and Sent then shows that
            // second request.
            Assert.True(api.QUERY(null, "BAR1", true));
            Assert.Equal("QUERY", (string)Sent.Element("TransType"));
            Assert.Null(Sent.Element("OldRefNo"));
            Assert.Equal("052", (string)Sent.Element("EntryMode"));
            Assert.True(api.QUERY("REF123", "BAR1", false));
            Assert.Equal("REF123", (string)Sent.Element("OldRefNo"));
            Assert.Null(Sent.Element("EntryMode"));
            Assert.Equal("QUERY", Response(api).TransType);
        }

        [Fact]
        public void SaleAdvice_SendsRrnAsRefNo()
        {
            InterFace api = Connect("Alipay");
            Assert.True(api.SALE_ADVICE("REF123", "ECR1", "BAR1", "APP1"));
            Assert.Equal("SALE_ADVICE", (string)Sent.Element("TransType"));
            Assert.Equal("REF123", Response(api).RefNo);
        }

        [Theory]
        [InlineData("TWO_SETTLE")]
        [InlineData("GET_TOTAL")]
        [InlineData("RECAP")]
        public void TerminalCalls_SendTheirTransTypeAndTraceNo(string call)
        {
            InterFace api = Connect("PayMe");
            // Reflection calls the public parameterless method whose name equals the TransType
            // expected on the wire.
            Assert.True((bool)typeof(InterFace).GetMethod(call).Invoke(api, null));
            Assert.Equal(call, (string)Sent.Element("TransType"));
            XML_Resp xml_resp = Response(api);
            Assert.Equal(call, xml_resp.TransType);
            Assert.Equal("000041", xml_resp.TraceNo);
        }

        [Fact]
        public void GetResponse_GivesRespondTextOfGatewaysCode()
        {
            InterFace api = Connect("PayMe", "");
            Assert.True(api.GET_TOTAL());
            XML_Resp xml_resp = Response(api);
            Assert.Equal("03", xml_resp.RespCode);
            Assert.Equal("Invalid Merchant ID", xml_resp.respondText);
        }

        [Fact]
        public void GatewayUnreachable_GivesFalseAndErrorMessage()
        {
            InterFace api = new InterFace();
            // A fresh free port has nothing listening, so the connection fails, and TraceNo in
            // config.ini must stay 000041.
            api.initialize("GW", "M0001", "T01", "http://127.0.0.1:" + FreePort() + "/", 1, 5, "PayMe");
            Assert.False(api.SALE("BAR1", "750", "ECR1", "", 0, null));
            string errormessage;
            Response(api, out errormessage);
            Assert.NotEmpty(errormessage);
            Assert.Equal("000041", new Ini("config.ini").GetValue("GW", "TraceNo"));
        }

        [Fact]
        public void ResponseThatIsNotTxnResp_GivesFalseAndErrorMessage()
        {
            // The gateway is stopped so that another listener can register the same prefix and
            // answer the one request with an HTML page in place of a TxnResp.
            gateway.Stop();
            HttpListener other = new HttpListener();
            other.Prefixes.Add(url);
            other.Start();
            other.BeginGetContext(result =>
            {
                HttpListenerResponse page = other.EndGetContext(result).Response;
                byte[] body = System.Text.Encoding.UTF8.GetBytes("<html>Service Unavailable</html>");
                page.OutputStream.Write(body, 0, body.Length);
                page.Close();
            }, null);
            InterFace api = Connect("PayMe");
            Assert.False(api.SALE("BAR1", "750", "ECR1", "", 0, null));
            other.Close();
            string errormessage;
            Response(api, out errormessage);
            Assert.NotEmpty(errormessage);
        }

        [Fact]
        public void Mutual_WithMissingClientCert_GivesFalseAndSendsNothing()
        {
            // With Mutual on and a certificate file that does not exist, SALE must fail before
            // sending anything, so LastRequest stays null.
            WriteConfig("000041", "true", "missing.pfx");
            InterFace api = Connect("PayMe");
            Assert.False(api.SALE("BAR1", "750", "ECR1", "", 0, null));
            string errormessage;
            Response(api, out errormessage);
            Assert.NotEmpty(errormessage);
            Assert.Null(gateway.LastRequest);
        }

        [Fact]
        public void TraceNo_After999999_StartsAgainAt000001()
        {
            // After 999999 a successful call must store 000001, not 1000000.
            WriteConfig("999999", "false", "");
            InterFace api = Connect("PayMe");
            Assert.True(api.TWO_SETTLE());
            Assert.Equal("000001", new Ini("config.ini").GetValue("GW", "TraceNo"));
        }
    }
}
