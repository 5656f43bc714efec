/*
 * Defines the response record that XmlSerializer maps to a TxnResp element. Every field is kept as
 * a string, so amounts, dates and codes are neither parsed nor checked when the record is
 * deserialized.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace XML_InterFace
{
    /// <summary>
    /// XML回傳類別
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "TxnResp")]
    public class XML_Resp
    {
        /// <summary>
        /// With no XmlElement attributes, each property maps to a child element of the same name.
        /// When that element is missing, the property stays null.
        /// </summary>
        public string MID { get; set; }
        public string TID { get; set; }
        public string RespCode { get; set; }
        public string RefNo { get; set; }
        public string CardNo { get; set; }
        public string TransType { get; set; }

        public string TransDate { get; set; }
        public string TransTime { get; set; }
        public string ApproCode { get; set; }
        public string ERCRFN { get; set; }
        public string PayID { get; set; }
        public string TransID { get; set; }
        public string CouponAMT { get; set; }
        public string NetAMT { get; set; }
        public string OffsetAMT { get; set; }
        public string Status { get; set; }
        public string TotalSaleAMT { get; set; }
        public string TotalSaleCNT { get; set; }
        public string TotalRefundAMT { get; set; }
        public string TotalRefundCNT { get; set; }
        public string ApprovedNo { get; set; }
        public string PAN { get; set; }
        public string VoucherNo { get; set; }
        public string OrgTraceNo { get; set; }
        public string TransactionRespondCode { get; set; }
        public string TraceNo { get; set; }
        public string Amount { get; set; }
        public string CardHolderCurrencyCode { get; set; }
        public string TransactionAmount { get; set; }
        public string Rate { get; set; }
        public string LogoUrl { get; set; }
        /// <summary>
        /// Element names are matched case-sensitively, so this element must appear as respondText
        /// with a lowercase r.
        /// </summary>
        public string respondText { get; set; }
    }
}
