/*
 * Facebook Canvas store: Start registers this object as the shared IAPWrapper instance, Buy opens
 * a Canvas pay dialog for the bundle, and HandleResult grants the bundle by parsing it back out of
 * the returned request id.
 */
using Facebook.Unity;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.IAP
{
    public class IAPFBWrapper : IAPWrapper
    {
        private static string url = "https://store.example/fb/purchase.php?item=";

        void Start()
        {
            Instance = this;
        }

        public override void Buy(string pBundle)
        {
            // The request id is userId:bundle:time. The time part keeps ids distinct per call, and
            // the bundle must hold no ':' to pass the three-part check below.
            string reqId = AccessToken.CurrentAccessToken.UserId + ":" + pBundle + ":" + Time.time;
            FB.Canvas.Pay(url + pBundle, "purchaseitem", 1, null, null, reqId, null, null, HandleResult);
        }

        private void HandleResult(IResult result)
        {
            if (result == null)
            {
                Debug.Log("Null Response");
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("FB result : " + result.Error);
            }
            else
            {
                string requestID = result.ResultDictionary["request_id"].ToString();
                string[] requestIdParts = requestID.Split(':');
                if (requestIdParts.Length == 3)
                {
                    // For example, "42:gems:3.5" splits into three parts and grants "gems".
                    PlayerItems.purchase(requestIdParts[1]);
                }else{
                    Debug.Log("values error ");
                }
            }
        }
    }
}
