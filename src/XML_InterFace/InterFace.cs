/*
 * Builds XML payment requests for one gateway, posts them over HTTP or HTTPS and parses the XML
 * reply. A caller sets the public fields, usually through initialize, then calls one transaction
 * method such as SALE. That method reads the mutual-TLS settings and the running trace number from
 * the Gateway section of config.ini, writes a TxnReq document into RawRequest and posts it with
 * HTTP.Post_XML. On success it advances the trace number and deserializes RawResponse into the
 * private xml_resp field. GetResponse then hands back the raw strings, the error text and that
 * parsed reply with a readable text for its code; every call overwrites the same instance fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
namespace XML_InterFace
{
	public class InterFace
	{

		/// <summary>
		/// Last parsed reply. ECHOTEST sets it through this.xml_resp, and the other transaction
		/// methods set it by plain name because they have no parameter called xml_resp. GetResponse
		/// reads it, and it stays null until some call parses a reply.
		/// </summary>
		XML_Resp xml_resp;

		public string URL; //網址 
		public string MID; //Merchant ID
		public string TID; //Terminal ID
		public int Timeout; // Request Timeout
		/// <summary>
		/// Passed unchanged to HTTP.Post_XML on every post; its values are interpreted there.
		/// </summary>
		public int COMMTYPE; // COMMTYPE_HTTP or COMMTYPE_HTTPS
		/// <summary>
		/// Chooses the XML layout in each transaction's switch. It is compared case-sensitively
		/// with "PayMe", "UnionPay", "Alipay" and "Wechat", and any other value matches no case, so
		/// no TxnReq element is written.
		/// </summary>
		public string PaymentType;
		/// <summary>
		/// Rebuilt by each transaction method from the XmlWriter output just before posting.
		/// </summary>
		public string RawRequest;
		/// <summary>
		/// Filled by HTTP.Post_XML through its ref argument and later parsed by Deserialize.
		/// </summary>
		public string RawResponse;
		/// <summary>
		/// Written only by HTTP.Post_XML through ref and by the catch blocks. Nothing here clears
		/// it before a call, so a message from an earlier call can still be present afterwards.
		/// </summary>
		public string errormessage;
		/// <summary>
		/// Section name in config.ini under which TraceNo, Mutual, client_cert_name and
		/// key_password are read and TraceNo is written.
		/// </summary>
		public string Gateway;
		/// <summary>
		/// Refreshed by loadIniFile at the start of each transaction, but only when config.ini
		/// exists.
		/// </summary>
		public bool Mutual;
		/// <summary>
		/// Read from config.ini only when Mutual is "true"; otherwise it keeps whatever value it
		/// had before.
		/// </summary>
		public string certname;
		public string keypassword;
        #region 初始化 Function  void initialize

        /// <summary>
        /// Leaves every field at its default (null, 0 or false) until initialize runs or the fields
        /// are assigned directly.
        /// </summary>
        public InterFace()
        {

        }

        /// <summary>
        /// 用於初始化XML InterFace library.
        /// </summary>
        /// <param name="Gateway">已在檔案中存在的section名稱</param>
        /// <param name="MID">Merchant ID</param>
        /// <param name="TID">Terminal ID</param>
        /// <param name="URL">URL位置</param>
        /// <param name="COMMTYPE">傳送模式http或https</param>
        /// <param name="Timeout">Request Timeout</param>
        /// <param name="PaymentType">付款方式:"PayMe" "UnionPay" "Alipay" "Wechat"</param>
        public void initialize(string Gateway, string MID, string TID, string URL, int COMMTYPE, int Timeout,string PaymentType)
        {
            // Copies each argument into the field of the same name and logs it. Nothing is
            // validated here, and Mutual, certname and keypassword are not set; loadIniFile fills
            // those on each transaction.
            string fn = "initialize";

            this.Gateway = Gateway;
            Log.WriteLog(fn, "Gateway: " + this.Gateway);
            this.MID = MID;
            Log.WriteLog(fn, "MID: " + this.MID);
            this.TID = TID;
            Log.WriteLog(fn, "TID: " + this.TID);
            this.URL = URL;
            Log.WriteLog(fn, "URL: " + this.URL);
            this.Timeout = Timeout;
            Log.WriteLog(fn, "Timeout: " + this.Timeout);
            this.COMMTYPE = COMMTYPE;
            Log.WriteLog(fn, "COMMTYPE: " + this.COMMTYPE);
            this.PaymentType = PaymentType;
            Log.WriteLog(fn, "PaymentType: " + this.PaymentType);
        }

		#endregion

        #region 回傳交易結果 Function void GetResponse

        /// <summary>
        /// 取得交易結果
        /// </summary>
        /// <param name="xml_resp">xml_resp的class結果</param>
        /// <param name="RawRequest"> Raw Request</param>
        /// <param name="RawResponse"> Raw Response</param>
        /// <param name="errormessage">錯誤訊息</param>
        public void GetResponse(ref XML_Resp xml_resp, ref string RawRequest, ref string RawResponse, ref string errormessage)
        {
            // Copies the state left by the most recent transaction into the caller's variables.
            // The three strings are always copied, even when they are null.
            string fn = "GetResponse";
            RawRequest = this.RawRequest;
            Log.WriteLog(fn, "RawRequest: " + this.RawRequest);
            RawResponse = this.RawResponse;
            Log.WriteLog(fn, "RawResponse: " + this.RawResponse);
            errormessage = this.errormessage;
            Log.WriteLog(fn, "errormessage: " + this.errormessage);
			// If no call has stored a parsed reply, the caller's xml_resp keeps the value it was
			// passed in with.
			if (this.xml_resp != null)
			{
				// respondText is filled here, not at parse time, by mapping RespCode through
				// getRespondText. A code missing from that table gives an empty string.
				this.xml_resp.respondText = getRespondText(this.xml_resp.RespCode);
				xml_resp = this.xml_resp;
				Log.WriteClassLog(fn,xml_resp);
			}
        }

		#endregion


		#region 交易類型

		#region ECHOTEST
		/// <summary>
		/// 測試交易結果
		/// </summary>
		/// <param name="xml_resp">不需輸入</param>
		public bool ECHOTEST(int PaymentType, ref XML_Resp xml_resp)
		{
			// Connectivity test that sends only MID, TID and TEST_CNN. It sends no TraceNo and
			// does not advance the stored trace number.
			string fn = "ECHOTEST";
			//載入design file
			loadIniFile(Gateway);
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					// UTF8Encoding(false) leaves out the byte-order mark, so the string decoded
					// into RawRequest begins directly with the XML declaration.
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();

						xw.WriteStartElement("TxnReq");
						xw.WriteElementString("MID", MID);
						xw.WriteElementString("TID", TID);
						xw.WriteElementString("TransType", "TEST_CNN");
						xw.WriteEndElement();

						xw.WriteEndDocument();
						// Flush and Close run before ms.ToArray below, so all buffered output is
						// in the stream when it is read.
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				// Post_XML fills RawResponse and errormessage through ref. A false result returns
				// at once, and the stored reply is left unchanged.
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname,keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				// The parsed object goes to both the caller's ref and the field, so GetResponse
				// returns the same instance later.
				this.xml_resp = xml_resp;
				return true;
			}
			catch (Exception ex)
			{

				// Every exception from building, posting or parsing ends here. errormessage gets
				// only the message, and the log gets the full text.
				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region SALE

		/// <summary>
		/// 購物交易
		/// </summary>
		/// <param name="barcode">掃碼使用的條碼</param>
		/// <param name="amount">交易金額</param>
		/// <param name="ecrRefNumber">交易參考號碼</param>
		/// <param name="OrdDesc">交易訂單描述</param>
		/// <param name="shopcarts">商品明細清單
		/// ProductID : 商品代號
		/// ProductName : 商品名稱
		/// Quantity : 購買數量
		/// UnitPrice : 單項價格
		/// ProductCate : 商品類別
		/// PC2 : 商品類別2
		/// PC3 : 商品類別3
		/// </param>
		public bool SALE(string barcode, string amount, string ecrRefNumber, string OrdDesc, int NumOfProduct, XML_Req shopcarts)
		{
			// Purchase request. Only the PayMe layout carries the product list and OrdDesc;
			// UnionPay sends QrCode in place of CardNo; Alipay and Wechat share one layout.
			string fn = "SALE";
			try
			{
				Log.WriteLog(fn, String.Format("Barcode: <{0}>, amount: <{1}>, ecrRefNumber: <{2}>, OrdDesc: <{3}>, NumOfProduct: <{4}>", barcode, amount, ecrRefNumber, OrdDesc, NumOfProduct));
				Log.WriteClassLog(fn, shopcarts);
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						Log.WriteLog(fn, "PaymentType: " + PaymentType);
						// The switch uses the PaymentType field, so initialize must have set it
						// before this call.
						switch (PaymentType)
						{
							case "PayMe":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount);
								// GetTrace only reads the stored counter. increaseTrace runs only
								// after a successful post, so a failed post leaves the same
								// TraceNo for the next request.
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("CardNo", barcode);
								// RefNo is a 12-character local timestamp to the second.
								// DateTime.Now is read separately here and for TransDate and
								// TransTime, so these three fields can differ if a second passes
								// between the reads.
								xw.WriteElementString("RefNo", DateTime.Now.ToString("yyMMddHHmmss"));
								xw.WriteElementString("ERCRFN", ecrRefNumber);
								xw.WriteElementString("TransType", "SALE");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								if (NumOfProduct>0)
								{
									Log.WriteLog(fn, "6");
									xw.WriteStartElement("product");
									xw.WriteElementString("NumOfProduct", NumOfProduct.ToString());
									// Each cart field is one comma-separated string with items at
									// matching positions. For example, ProductID "A1,B2" and
									// Quantity "1,3" with NumOfProduct 2 give two ShopCart
									// elements: (A1, 1) and (B2, 3).
									string[] ProductID = shopcarts.ProductID.Split(',');
									string[] ProductName = shopcarts.ProductName.Split(',');
									string[] Quantity = shopcarts.Quantity.Split(',');
									string[] UnitPrice = shopcarts.UnitPrice.Split(',');
									string[] ProductCate = shopcarts.ProductCate.Split(',');
									string[] PC2 = shopcarts.PC2.Split(',');
									string[] PC3 = shopcarts.PC3.Split(',');
									// The loop runs NumOfProduct times, not to the array lengths.
									// Extra items are ignored. A field with fewer items throws
									// IndexOutOfRangeException, which the catch turns into a false
									// return.
									for (int i = 0; i < NumOfProduct; i++)
									{
										xw.WriteStartElement("ShopCart");
										xw.WriteElementString("ProductID", ProductID[i]);
										xw.WriteElementString("ProductName", ProductName[i]);
										xw.WriteElementString("Quantity", Quantity[i]);
										xw.WriteElementString("UnitPrice", UnitPrice[i]);
										xw.WriteElementString("ProductCate", ProductCate[i]);
										xw.WriteElementString("PC2", PC2[i]);
										xw.WriteElementString("PC3", PC3[i]);
										xw.WriteEndElement();
									}
									xw.WriteEndElement();
								}
								// An empty OrdDesc leaves the element out. A null OrdDesc throws
								// here and ends in the catch.
								if(OrdDesc.Length>0)
								{
									xw.WriteElementString("OrdDesc", OrdDesc);
								}
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;

							// UnionPay sends the barcode as QrCode and has no RefNo, ERCRFN, date,
							// time or product fields.
							case "UnionPay":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("QrCode", barcode);
								xw.WriteElementString("TransType", "SALE");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
							// Alipay and Wechat use the PayMe layout without the product list and
							// OrdDesc.
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("CardNo", barcode);
								xw.WriteElementString("RefNo", DateTime.Now.ToString("yyMMddHHmmss"));
								xw.WriteElementString("ERCRFN", ecrRefNumber);
								xw.WriteElementString("TransType", "SALE");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				Log.WriteLog(fn, "Start Send the message");
				Log.WriteLog(fn, "RawRequest: " + RawRequest);
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				Log.WriteLog(fn, "End Send the message");
				Log.WriteLog(fn, "RawResponse: " + RawResponse);
				// The counter advances before the reply is parsed, so it moves on even when
				// Deserialize later throws.
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				// Assigns the xml_resp field, which GetResponse reads afterwards.
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				Log.WriteLog(fn, ex.StackTrace);
				return false;
			}
		}

		#endregion

		#region REVERSAL

		/// <summary>
		/// 交易取消
		/// </summary>
		/// <param name="barcode">掃碼使用的條碼</param>
		/// <param name="amount">交易金額</param>
		/// <param name="RefNo">交易退貨原本交易序號</param>
		/// <param name="TraceNo">交易退貨原本交易追蹤號碼</param>
		public bool REVERSAL(string barcode, int amount, string RefNo, string TraceNo)
		{
			// Reverses an earlier transaction. RefNo and TraceNo come from the caller and identify
			// the original. The stored counter still advances after a successful post, although it
			// is not sent.
			string fn = "REVERSAL";
			try
			{
				Log.WriteLog(fn, String.Format("Barcode: <{0}>, amount: <{1}>, RefNo: <{2}>, TraceNo: <{3}>", barcode, amount, RefNo, TraceNo));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("RefNo", RefNo);
								xw.WriteElementString("TraceNo", TraceNo);
								xw.WriteElementString("CardNo", barcode);
								xw.WriteElementString("TransType", "REVERSAL");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
							// UnionPay carries the same data as the other layouts, in a different
							// order, with QrCode in place of CardNo and without date or time.
							case "UnionPay":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("TraceNo", TraceNo);
								xw.WriteElementString("QrCode", barcode);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("RefNo", RefNo);
								xw.WriteElementString("TransType", "REVERSAL");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region VOID

		/// <summary>
		/// 取消交易
		/// </summary>
		/// <param name="barcode">掃碼使用的條碼</param>
		/// <param name="amount">交易金額</param>
		/// <param name="TraceNo">交易取消原本交易追蹤號碼</param>
		public bool Void(string barcode, int amount, string TraceNo)
		{
			// Voids an earlier transaction. The caller's TraceNo names the original, and a fresh
			// TraceNo comes from GetTrace for this request.
			string fn = "Void";
			try
			{
				Log.WriteLog(fn, String.Format("Barcode: <{0}>, amount: <{1}>, TraceNo: <{2}>", barcode, amount, TraceNo));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								// The original trace goes in OldTraceNo here and in OrignalTraceNo
								// for UnionPay, because the two layouts name the field
								// differently.
								xw.WriteElementString("OldTraceNo", TraceNo);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("CardNo", barcode);
								xw.WriteElementString("TransType", "VOID");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
							case "UnionPay":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("QrCode", barcode);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("OrignalTraceNo", TraceNo);
								xw.WriteElementString("TransType", "VOID");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region REFUND

		/// <summary>
		/// 退貨交易
		/// </summary>
		/// <param name="RRN">交易退貨原本交易序號</param>
		/// <param name="amount">交易金額</param>
		/// <param name="ERCRFN">交易參考序號</param>
		/// <param name="approvalcode">交易退貨原本交易授權碼</param>
		public bool REFUND(string RRN, long amount, string ERCRFN, string approvalcode)
		{
			// Refund of an earlier sale. RRN is the original reference. For PayMe, Alipay and
			// Wechat it goes in OldRefNo, and approvalcode is used only by UnionPay.
			string fn = "REFUND";
			try
			{
				Log.WriteLog(fn, String.Format("RRN: <{0}>, amount: <{1}>, ERCRFN: <{2}>, approvalcode: <{3}>", RRN, amount, ERCRFN, approvalcode));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("OldRefNo", RRN);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("ERCRFN", ERCRFN);
								xw.WriteElementString("TransType", "REFUND");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
							case "UnionPay":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("Amount", amount.ToString());
								// RRN length selects the UnionPay fields. 12 characters, such as
								// the timestamp RefNo that SALE sends, gives OrignalRefNo plus
								// OrignalApprovedNo. 20 characters gives OrignalVoucherNo only.
								// Any other length sends all three, with RRN in both the reference
								// and voucher fields. A null RRN throws and ends in the catch.
								if (RRN.Length == 12)
								{
									xw.WriteElementString("OrignalRefNo", RRN);
									xw.WriteElementString("OrignalApprovedNo", approvalcode);
								}
								else if (RRN.Length == 20)
								{
									xw.WriteElementString("OrignalVoucherNo", RRN);
								}
								else
								{
									xw.WriteElementString("OrignalRefNo", RRN);
									xw.WriteElementString("OrignalApprovedNo", approvalcode);
									xw.WriteElementString("OrignalVoucherNo", RRN);
								}
								xw.WriteElementString("TransType", "REFUND");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region ADMIN_REFUND

		/// <summary>
		/// 管理服務退貨交易
		/// </summary>
		/// <param name="RRN">管理服務退貨原本交易序號</param>
		/// <param name="amount">交易金額</param>
		/// <param name="ERCRFN">交易參考序號</param>
		/// <param name="OriTID">管理服務退貨原本交易終端機號碼</param>
		public bool ADMIN_REFUND(string RRN, long amount, string ERCRFN, string OriTID)
		{
			// Refund against a transaction made at another terminal, with OriTID sent as OldTID.
			// Only PayMe, Alipay and Wechat have a layout; other types match no case, so no TxnReq
			// element is written.
			string fn = "ADMIN_REFUND";
			try
			{
				Log.WriteLog(fn, String.Format("RRN: <{0}>, amount: <{1}>, ERCRFN: <{2}>, OriTID: <{3}>", RRN, amount, ERCRFN, OriTID));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("OldRefNo", RRN);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("ERCRFN", ERCRFN);
								xw.WriteElementString("TransType", "ADM_REFUND");
								xw.WriteElementString("OldTID", OriTID);
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region QUERY

		/// <summary>
		/// 查詢交易
		/// </summary>
		/// <param name="RRN">查詢交易原本交易序號 (如果查詢最近一筆交易，則RRN不需送)</param>
		/// <param name="barcode">掃碼使用的條碼</param>
		/// <param name="AUTH">是否查詢備貨交易</param>
		public bool QUERY(string RRN, string barcode, Boolean AUTH)
		{
			// Status query. A null RRN leaves out OldRefNo. Only PayMe, Alipay and Wechat build a
			// request.
			string fn = "QUERY";
			try
			{
				Log.WriteLog(fn, String.Format("RRN: <{0}>, barcode: <{1}>, AUTH: <{2}>", RRN, barcode, AUTH));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("CardNo",barcode);
								// Only null skips the element. An empty string still writes an
								// empty OldRefNo.
								if (RRN!=null)
								{
									xw.WriteElementString("OldRefNo", RRN);
								}
								if(AUTH == true)
								{
									// Written only when AUTH is true, so the query is marked with
									// this entry mode.
									xw.WriteElementString("EntryMode", "052");
								}
								xw.WriteElementString("TransType", "QUERY");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				// The stored counter advances even though this request carries no TraceNo.
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region SALE_ADVICE

		/// <summary>
		/// 通知交易
		/// </summary>
		/// <param name="RRN">原本交易序號</param>
		/// <param name="ERCRFN">交易參考序號</param>
		/// <param name="barcode">掃碼使用的條碼</param>
		/// <param name="approvalcode">原本交易授權碼</param>
		public bool SALE_ADVICE(string RRN,string ERCRFN,string barcode,string approvalcode)
		{
			// Advice for an earlier sale. ERCRFN is only logged. For PayMe, Alipay and Wechat, RRN
			// is sent as RefNo with a new TraceNo.
			string fn = "SALE_ADVICE";
			try
			{
				Log.WriteLog(fn, String.Format("RRN: <{0}>, ERCRFN: <{1}>, barcode: <{2}>, approvalcode: <{3}>", RRN, ERCRFN, barcode, approvalcode));
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
							case "Alipay":
							case "Wechat":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("CardNo", barcode);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("RefNo", RRN);
								xw.WriteElementString("TransType", "SALE_ADVICE");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
							case "UnionPay":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								// The same length rule as REFUND: 12 characters gives reference
								// plus approval code, 20 gives voucher only, and any other length
								// sends all three.
								if (RRN.Length == 12)
								{
									xw.WriteElementString("OrignalRefNo", RRN);
									xw.WriteElementString("OrignalApprovedNo", approvalcode);
								}
								else if (RRN.Length == 20)
								{
									xw.WriteElementString("OrignalVoucherNo", RRN);
								}
								else
								{
									xw.WriteElementString("OrignalRefNo", RRN);
									xw.WriteElementString("OrignalApprovedNo", approvalcode);
									xw.WriteElementString("OrignalVoucherNo", RRN);
								}
								xw.WriteElementString("TransType", "SALE_ADVICE");
								xw.WriteEndElement();
								xw.WriteEndDocument();
								// In this branch the writer is flushed and closed here, before the
								// shared Flush and Close after the switch run as well.
								xw.Flush();
								xw.Close();
								break;
						}
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region TWO_SETTLE

		/// <summary>
		/// 對帳
		/// </summary>
		public bool TWO_SETTLE()
		{
			// Settlement request carrying only MID, TID, a new TraceNo and TWO_SETTLE. loadIniFile
			// sits before the try, which is harmless because it catches its own errors.
			string fn = "TWO_SETTLE";
			//載入design file
			loadIniFile(Gateway);
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();

						xw.WriteStartElement("TxnReq");
						xw.WriteElementString("MID", MID);
						xw.WriteElementString("TID", TID);
						xw.WriteElementString("TraceNo", GetTrace(Gateway));
						xw.WriteElementString("TransType", "TWO_SETTLE");
						xw.WriteEndElement();

						xw.WriteEndDocument();
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region GET_TOTAL

		/// <summary>
		/// 查詢總額
		/// </summary>
		public bool GET_TOTAL()
		{
			// Totals request with the same shape as TWO_SETTLE; only TransType differs.
			string fn = "GET_TOTAL";
			//載入design file
			loadIniFile(Gateway);
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();

						xw.WriteStartElement("TxnReq");
						xw.WriteElementString("MID", MID);
						xw.WriteElementString("TID", TID);
						xw.WriteElementString("TraceNo", GetTrace(Gateway));
						xw.WriteElementString("TransType", "GET_TOTAL");
						xw.WriteEndElement();

						xw.WriteEndDocument();
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region RECAP

		/// <summary>
		/// 重印
		/// </summary>
		public bool RECAP()
		{
			// Reprint request with the same shape as TWO_SETTLE; only TransType differs.
			string fn = "RECAP";
			//載入design file
			loadIniFile(Gateway);
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();

						xw.WriteStartElement("TxnReq");
						xw.WriteElementString("MID", MID);
						xw.WriteElementString("TID", TID);
						xw.WriteElementString("TraceNo", GetTrace(Gateway));
						xw.WriteElementString("TransType", "RECAP");
						xw.WriteEndElement();

						xw.WriteEndDocument();
						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#region AUTH

		/// <summary>
		/// 備貨交易
		/// </summary>
		/// <param name="amount">交易金額</param>
		/// <param name="ecrRefNumber">交易參考號碼</param>
		/// <param name="OrdDesc">交易訂單描述</param>
		/// <param name="shopcarts">商品明細清單</param>
		public bool AUTH(int amount, string ecrRefNumber, string OrdDesc, int NumOfProduct, XML_Req shopcarts)
		{
			// Pre-authorization, built only for PayMe. It sends no CardNo, and other payment types
			// match no case, so no TxnReq element is written.
			string fn = "AUTH";
			try
			{
				Log.WriteLog(fn, String.Format("amount: <{0}>, ecrRefNumber: <{1}>, OrdDesc: <{2}>, NumOfProduct: <{3}>", amount, ecrRefNumber, OrdDesc, NumOfProduct));
				Log.WriteClassLog(fn,shopcarts);
				//載入design file
				loadIniFile(Gateway);
				using (MemoryStream ms = new MemoryStream())
				{
					XmlWriterSettings setting = new XmlWriterSettings();
					setting.Encoding = new UTF8Encoding(false);
					using (XmlWriter xw = XmlWriter.Create(ms, setting))
					{
						xw.WriteStartDocument();
						switch (PaymentType)
						{
							case "PayMe":
								xw.WriteStartElement("TxnReq");
								xw.WriteElementString("MID", MID);
								xw.WriteElementString("TID", TID);
								xw.WriteElementString("Amount", amount.ToString());
								xw.WriteElementString("TraceNo", GetTrace(Gateway));
								xw.WriteElementString("RefNo", DateTime.Now.ToString("yyMMddHHmmss"));
								xw.WriteElementString("ERCRFN", ecrRefNumber);
								xw.WriteElementString("TransType", "AUTH");
								xw.WriteElementString("TransDate", DateTime.Now.ToString("yyyyMMdd"));
								xw.WriteElementString("TransTime", DateTime.Now.ToString("HHmmss"));
								// Same product-list rule as SALE: NumOfProduct items are taken by
								// position from each comma-separated field.
								if (NumOfProduct>0)
								{
									xw.WriteStartElement("product");
									xw.WriteElementString("NumOfProduct", NumOfProduct.ToString());
									string[] ProductID = shopcarts.ProductID.Split(',');
									string[] ProductName = shopcarts.ProductName.Split(',');
									string[] Quantity = shopcarts.Quantity.Split(',');
									string[] UnitPrice = shopcarts.UnitPrice.Split(',');
									string[] ProductCate = shopcarts.ProductCate.Split(',');
									string[] PC2 = shopcarts.PC2.Split(',');
									string[] PC3 = shopcarts.PC3.Split(',');
									for (int i = 0; i < NumOfProduct; i++)
									{
										xw.WriteStartElement("ShopCart");
										xw.WriteElementString("ProductID", ProductID[i]);
										xw.WriteElementString("ProductName", ProductName[i]);
										xw.WriteElementString("Quantity", Quantity[i]);
										xw.WriteElementString("UnitPrice", UnitPrice[i]);
										xw.WriteElementString("ProductCate", ProductCate[i]);
										xw.WriteElementString("PC2", PC2[i]);
										xw.WriteElementString("PC3", PC3[i]);
										xw.WriteEndElement();
									}
									xw.WriteEndElement();
								}
								// Unlike SALE, OrdDesc is written even when it is empty.
								xw.WriteElementString("OrdDesc", OrdDesc);
								xw.WriteEndElement();
								xw.WriteEndDocument();
								break;
						}

						xw.Flush();
						xw.Close();
					}
					RawRequest = Encoding.UTF8.GetString(ms.ToArray());
				}
				if (!HTTP.Post_XML(URL, RawRequest, COMMTYPE, Timeout, Mutual, certname, keypassword, ref RawResponse, ref errormessage))
				{
					return false;
				}
				increaseTrace(Gateway); //TraceNo 加1
				xml_resp = new XML_Resp();
				xml_resp = Deserialize<XML_Resp>(RawResponse);
				return true;
			}
			catch (Exception ex)
			{

				errormessage = ex.Message;
				Log.WriteLog(fn, ex.ToString());
				return false;
			}
		}

		#endregion

		#endregion

		#region 包XML訊息給API
		/// <summary>
		/// Turns an XML_Req, plus an optional list of cart items, into bare
		/// &lt;Name&gt;value&lt;/Name&gt; fragments using reflection over public properties. Null
		/// or empty values are skipped. Values are inserted as text without XML escaping, and the
		/// result has no root element.
		/// </summary>
		private string PackXmlMessage(XML_Req XML_request, List<XML_Req> shopcarts)
        {
            // Stays null when no property has a value, so the method can return null.
            string xmlMessage = null;
            string xmlTag = "";
            object xmlValue = "";
            // GetProperties does not promise any order, so element order follows whatever order
            // the runtime returns.
            foreach (var t in XML_request.GetType().GetProperties())
            {
                xmlValue = t.GetValue(XML_request, null);
                xmlTag = t.Name;
                if (xmlValue != null && xmlValue.ToString().Length > 0)
                {
                    xmlMessage += String.Format("<{0}>{1}</{2}>", xmlTag, xmlValue, xmlTag);
                }

            }
            //product 和 shopcat 和 OrederDetail 資料
			if (shopcarts != null && shopcarts.Count > 0 )
            {
                foreach (XML_Req shopcart in shopcarts)
                { 
                    foreach (var t in shopcart.GetType().GetProperties())
                    {
                        xmlValue = t.GetValue(shopcart, null);
                        xmlTag = t.Name;
                        if (xmlValue != null && xmlValue.ToString().Length > 0)
                        {
                            xmlMessage += String.Format("<{0}>{1}</{2}>", xmlTag, xmlValue, xmlTag);
                        }

                    }
                }
            }
            return xmlMessage;
        }
        #endregion
        #region 回傳Response Function

        /// <summary>
        /// Parses s into an XmlDocument and runs XmlSerializer for T on its root element. The root
        /// element must match T's XML mapping, or deserialization throws.
        /// </summary>
        public static T Deserialize<T>(string s)
		{
            string fn = "Deserialize";
            XmlDocument doc = new XmlDocument();
            try
			{
				doc.LoadXml(s);
				// The reader starts at DocumentElement, so the XML declaration and any content
				// before the root are not passed to the serializer.
				XmlNodeReader reader = new XmlNodeReader(doc.DocumentElement);
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
				return (T)ser.Deserialize(reader);
			}
			catch (Exception ex)
            {
                Log.WriteLog(fn, ex.ToString());
                // Logs, then rethrows the original exception, so each transaction method's catch
                // turns it into a false return with errormessage set.
                throw;
            }
		}
		#endregion

		#region  TraceNo
		/// <summary>
		/// （API會增加1。）
		/// </summary>
		private void increaseTrace(String KEY_NAME )
		{
			// Advances the TraceNo stored under section KEY_NAME of config.ini and writes the file
			// back. Each transaction except ECHOTEST calls it once after a successful post.
			string fn = "increaseTrace";
			string Value = "";
			string FILE_NAME = "config.ini";
			Ini IniFile = new Ini(FILE_NAME);
			try
			{
				if (File.Exists(FILE_NAME))
				{
					Value = IniFile.GetValue(KEY_NAME, "TraceNo", "");
				}
				else
				{
					Log.WriteLog(fn, "INI file don't have TraceNo...");
				}
				// When config.ini is missing or the key is empty, Value is "". Convert.ToInt64
				// then throws FormatException, the catch logs it, and nothing is saved.
				Int64 TraceNo = Convert.ToInt64(Value);
				// Wraps around at 999999. For example, "000041" becomes 42 and is saved as
				// "000042", while 999999 or any larger stored value becomes 1 and is saved as
				// "000001".
				if (TraceNo >= 999999)
				{
					TraceNo = 1;  //如果TraceNo已到999999則將TraceNo歸1重算
				}
				else
				{
					TraceNo++;
				}
				// Zero-padded to six digits, so GetTrace sends a fixed-width TraceNo.
				Value = TraceNo.ToString().PadLeft(6, '0');
				IniFile.SetValue(KEY_NAME, "TraceNo", Value);
				IniFile.Save(FILE_NAME);
			}
			catch (Exception ex)
			{
				Log.WriteLog(fn, ex.ToString());
			}
		}
		/// <summary>
		/// 取得Tracecode
		/// </summary>
		/// <param name="KEY_NAME">config.ini 的 section 名稱</param>
		private string GetTrace(String KEY_NAME)
		{
			// Reads the current TraceNo from section KEY_NAME without changing it. It returns ""
			// when config.ini is missing or reading fails, and an empty TraceNo element is then
			// sent.
			string fn = "GetTrace";
			string FILE_NAME = "config.ini";
			string Value = "";
			try
			{
				if (File.Exists(FILE_NAME))
				{
					Ini IniFile = new Ini(FILE_NAME);
					Value = IniFile.GetValue(KEY_NAME, "TraceNo", "");
				}
				else
				{
					Log.WriteLog(fn, "INI file don't have TraceNo...");
				}
				return Value;
			}
			catch (Exception ex)
			{
				Log.WriteLog(fn, ex.ToString());
				return Value;
			}
		}

		#endregion

		#region load ini file
		/// <summary>
		/// Refreshes Mutual, certname and keypassword from section KEY_NAME before each request is
		/// posted. When config.ini is missing, all three keep their previous values, and errors are
		/// only logged.
		/// </summary>
		private void loadIniFile(String KEY_NAME) 
		{
			string FILE_NAME = "config.ini";
			try
			{
				if (File.Exists(FILE_NAME))
				{
					Ini IniFile = new Ini(FILE_NAME);
					// Only the exact lowercase string "true" enables mutual TLS. Any other value,
					// including "True", sets Mutual to false and leaves certname and keypassword
					// as they were.
					if (IniFile.GetValue(KEY_NAME, "Mutual", "") == "true")
					{
						Mutual = true;
						certname = IniFile.GetValue(KEY_NAME, "client_cert_name", "");
						keypassword = IniFile.GetValue(KEY_NAME, "key_password", "");
					}
					else
					{
						Mutual = false;
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteLog("loadIniFile", ex.ToString());
			}
		}
		#endregion

		#region getRespondText
		/// <summary>
		/// Maps a two-character gateway response code to a short English description for
		/// respondText. Several codes share the same text, for example "39", "42" and "79" all give
		/// "Invalid Account".
		/// </summary>
		private static string getRespondText(string responsecode)
		{
			string respondText = "";
			switch (responsecode)
			{
				case "00":
					respondText = "Success";
					break;
				case "01":
					respondText = "Enquire Payment";
					break;
				case "02":
					respondText = "Enquire Service";
					break;
				case "03":
					respondText = "Invalid Merchant ID";
					break;
				case "04":
					respondText = "A/C Not Authenticated";
					break;
				case "05":
					respondText = "Declined";
					break;
				case "06":
					respondText = "Error";
					break;
				case "09":
					respondText = "No Network Payment Not Authorized";
					break;
				case "12":
					respondText = "Invalid Transaction";
					break;
				case "13":
					respondText = "Invalid Amount";
					break;
				case "14":
					respondText = "Invalid Payment Code";
					break;
				case "20":
					respondText = "Invalid Transaction/Payment Code Repeat";
					break;
				case "21":
					respondText = "No Processing";
					break;
				case "22":
					respondText = "Operation Issues";
					break;
				case "23":
					respondText = "Unacceptable Trans Fee";
					break;
				case "25":
					respondText = "Record Not Found";
					break;
				case "26":
					respondText = "Buyer Operation Not Completed";
					break;
				case "27":
					respondText = "Txn Was Success";
					break;
				case "28":
					respondText = "Error - Do No Retry";
					break;
				case "29":
					respondText = "Modification Failure";
					break;
				case "30":
					respondText = "Transmission Format ";
					break;
				case "31":
					respondText = "Network Interruption";
					break;
				case "34":
					respondText = "Fraud Suspected";
					break;
				case "36":
					respondText = "Restricted Account";
					break;
				case "39":
					respondText = "Invalid Account";
					break;
				case "41":
					respondText = "Account Frozen";
					break;
				case "42":
					respondText = "Invalid Account";
					break;
				case "43":
					respondText = "Invalid Payment Code";
					break;
				case "51":
					respondText = "Insufficient Fund";
					break;
				case "54":
					respondText = "Payment Code Expired";
					break;
				case "55":
					respondText = "Incorrect Payment Password";
					break;
				case "57":
					respondText = "Unsupported Service";
					break;
				case "58":
					respondText = "Transaction Not";
					break;
				case "59":
					respondText = "Fraud Suspected";
					break;
				case "60":
					respondText = "Exceed Of The";
					break;
				case "61":
					respondText = "Exceed Limit";
					break;
				case "62":
					respondText = "Server Code Error";
					break;
				case "63":
					respondText = "Payment Code";
					break;
				case "64":
					respondText = "Incorrect Original Amount";
					break;
				case "65":
					respondText = "Restricted";
					break;
				case "66":
					respondText = "Exceed Daily Limit";
					break;
				case "67":
					respondText = "Exceed Monthly Limit";
					break;
				case "68":
					respondText = "Host Response Timeout";
					break;
				case "69":
					respondText = "Over Currency Exchange Limitation";
					break;
				case "70":
					respondText = "Merchant Daily quotas";
					break;
				case "75":
					respondText = "Payment Password";
					break;
				case "76":
					respondText = "Invalid Product Code";
					break;
				case "77":
					respondText = "Settlement Error";
					break;
				case "78":
					respondText = "Tracking Code Error";
					break;
				case "79":
					respondText = "Invalid Account";
					break;
				case "80":
					respondText = "Data Error";
					break;
				case "81":
					respondText = "Encryption Error";
					break;
				case "83":
					respondText = "Password Unauthorized";
					break;
				case "84":
					respondText = "Cannot Connect to";
					break;
				case "85":
					respondText = "Normal Account";
					break;
				case "87":
					respondText = "Incorrect Payment PW Processing";
					break;
				case "88":
					respondText = "Network Failure";
					break;
				case "89":
					respondText = "Invalid Terminal Code";
					break;
				case "90":
					respondText = "System Backup";
					break;
				case "91":
					respondText = "Payment Processor";
					break;
				case "92":
					respondText = "Communication Error";
					break;
				case "93":
					respondText = "Trans Not Completed";
					break;
				case "94":
					respondText = "Duplicated Number";
					break;
				case "95":
					respondText = "Daily Cut-Off - Pls Wait";
					break;
				case "96":
					respondText = "Systems Error";
					break;
				case "97":
					respondText = "Invalid Terminal ID";
					break;
				case "98":
					respondText = "No Response From";
					break;
				case "99":
					respondText = "Invalid PW Encryption";
					break;
				// Unlisted codes and a null code both end here and give an empty string.
				default:
					respondText = "";
					break;
			}
			return respondText;
		}
        #endregion
    }
}
