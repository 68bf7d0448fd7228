/*
 * Serves two inspector-set VirtualGood lists, special offers and bank bundles, through static
 * properties backed by a singleton that Awake assigns. Both properties return null until an
 * instance has woken, and the last instance to wake replaces any earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Mimenia.SDK.IAP
{
    public class BankBundles : MonoBehaviour
    {
        #region Properties

        static BankBundles instance = null;

        [SerializeField, Header ("Special offer bundles")]
        List <VirtualGood> specialOffers = new List <VirtualGood> ();
        [SerializeField, Header ("Bank bundles")]
        List <VirtualGood> savedList = new List<VirtualGood> ();

        #endregion

        #region Public properties

        public static List <VirtualGood> SpecialOffers
        {
            get
            {
                if (instance == null)
                    return null;

                return instance.specialOffers;
            }
        }

        /// <summary>
        /// Returns the live serialized list itself, so callers' changes alter the component's data.
        /// </summary>
        public static List <VirtualGood> list
        {
            get
            {
                if (instance == null)
                    return null;

                return instance.savedList;
            }
        }

        #endregion

        #region Private | Singleton

        void Awake()
        {
            instance = this;
        }

        #endregion
    }
}
