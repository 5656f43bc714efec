// What a POS does with XML_InterFace: ECHOTEST, then a PayMe SALE with a two-item shopping cart.
// Usage: dotnet run --project examples -- <gateway URL>
using System;
using XML_InterFace;

class Program
{
    static void Main(string[] args)
    {
        InterFace api = new InterFace();
        api.initialize("Gateway", "000000000000001", "00000001", args[0], 1, 30, "PayMe");

        XML_Resp xml_resp = null;
        Show("ECHOTEST", api, api.ECHOTEST(0, ref xml_resp));

        // the shopping cart: each field a comma-separated list, one entry a product
        XML_Req shopcarts = new XML_Req();
        shopcarts.ProductID = "P001,P002";
        shopcarts.ProductName = "Coffee,Cake";
        shopcarts.Quantity = "2,1";
        shopcarts.UnitPrice = "3000,4500";
        shopcarts.ProductCate = "Drink,Food";
        shopcarts.PC2 = ",";
        shopcarts.PC3 = ",";
        Show("SALE", api, api.SALE("281234567890123456", "10500", "ECR0001", "2 Coffee, 1 Cake", 2, shopcarts));
    }

    static void Show(string call, InterFace api, bool ok)
    {
        XML_Resp xml_resp = null;
        string RawRequest = "", RawResponse = "", errormessage = "";
        api.GetResponse(ref xml_resp, ref RawRequest, ref RawResponse, ref errormessage);
        Console.WriteLine("== " + call + ": " + (ok ? "done" : "failed"));
        if (!ok)
        {
            Console.WriteLine("errormessage: " + errormessage);
            return;
        }
        Console.WriteLine("RespCode: " + xml_resp.RespCode + ", respondText: " + xml_resp.respondText + ", TraceNo: " + xml_resp.TraceNo);
        Console.WriteLine("RawRequest: " + RawRequest);
        Console.WriteLine("RawResponse: " + RawResponse);
    }
}
