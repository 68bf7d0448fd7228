/*
 * Purchase forwards to whichever subclass set Instance (IAPFBWrapper does so in its Start); if
 * none has, it only logs an error.
 */
using UnityEngine;

namespace Mimenia.SDK.IAP
{
    public abstract class IAPWrapper : MonoBehaviour
    {
        protected static IAPWrapper Instance;

        public static void Purchase(string pBundle)
        {
            if (Instance != null)
            {
                Instance.Buy(pBundle);
            }else
            {
                Debug.LogError("Store not initialized ");
            }
        }

        public abstract void Buy(string pBundle);
    }
}
