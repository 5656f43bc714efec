/*
 * Holds one product line item as plain string properties with no XML attributes, so the format of
 * each value is left to the code that fills it.
 */
using System.Xml.Serialization;

namespace XML_InterFace
{
    public class XML_Req
    {
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string Quantity { get; set; }
        public string UnitPrice { get; set; }
        /// <summary>
        /// 商品類型代號
        /// </summary>
        public string ProductCate { get; set; }
        public string PC2 { get; set; }
        public string PC3 { get; set; }
    }
}
