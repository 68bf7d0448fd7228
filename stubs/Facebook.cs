// Stand-in for the Facebook SDK (Facebook.Unity). Sign-in and canvas payments are services that are
// not rebuilt: the user is a local one, and a payment is answered at once, unpaid unless a test's own
// call sets FB.Canvas.Paying.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; } = new AccessToken { UserId = "local-user" };
        public string UserId { get; set; }
    }

    public static class FB
    {
        public static class Canvas
        {
            public static bool Paying { get; set; }

            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency, Action<IResult> callback)
            {
                Console.WriteLine($"FB.Canvas.Pay {action} {quantity} x {product}, request {requestId}");
                callback(Paying
                    ? new Result { ResultDictionary = new Dictionary<string, object> { ["request_id"] = requestId } }
                    : new Result { Error = "payment not completed" });
            }
        }

        class Result : IResult
        {
            public string Error { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
        }
    }
}
