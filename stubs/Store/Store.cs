// Stand-in for the app store's billing service (restoring purchases): a store where nothing has been paid for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppStore
{
    public static class Store
    {
        static readonly List<string> s_Purchases = new List<string>();

        /// <summary>Raised once for each product the store restores.</summary>
        public static event Action<string> PurchaseRestored;

        /// <summary>Raised when the store has answered a restore, with the number of products restored.</summary>
        public static event Action<int> RestoreFinished;

        /// <summary>Asks the store for the products paid for on this account; it answers at once.</summary>
        public static void RestorePurchases()
        {
            var restored = s_Purchases.ToArray();
            Debug.Log("Store: restore purchases: " + (restored.Length == 0 ? "nothing to restore" : string.Join(", ", restored)));
            foreach (var id in restored) PurchaseRestored?.Invoke(id);
            RestoreFinished?.Invoke(restored.Length);
        }

        /// <summary>For a test only: records a product as paid for on this account.</summary>
        public static void RecordPurchase(string productId) => s_Purchases.Add(productId);

        /// <summary>For a test only: forgets every recorded purchase.</summary>
        public static void Reset() => s_Purchases.Clear();
    }
}
