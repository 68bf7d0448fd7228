using System;

namespace Mimenia.SDK.IAP
{
    /// <summary>
    /// A bundle for sale; its id is the bundle that IAPWrapper.Purchase takes.
    /// </summary>
    [Serializable]
    public class VirtualGood
    {
        public string id;
    }
}
