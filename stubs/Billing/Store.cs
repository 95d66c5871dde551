// Stand-in for the app store's in-app billing (no store here): a purchase answers through its callback, unpaid,
// unless the host's test has approved that product's next purchase; nothing else can make it paid.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        static readonly HashSet<string> approved = new HashSet<string>();

        /// <summary>Asks the store to buy productId; onResult(productId, paid) answers.</summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            // Answers before returning; a real store answers later.
            onResult(productId, approved.Remove(productId));
        }

        /// <summary>Host-side, for a test: the next purchase of productId is paid.</summary>
        public static void ApproveNextPurchase(string productId)
        {
            approved.Add(productId);
        }

        /// <summary>Host-side: no purchase approved.</summary>
        public static void Reset()
        {
            approved.Clear();
        }
    }
}
