// Stand-in for the in-app billing service. The store answers unpaid: every purchase fails and a
// restore finds nothing bought. Only a test may set answersPaid.
using System.Collections.Generic;
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string Id);
    void PurchaseFailed(string Id);
}

public class GSSInAppPurchases : MonoBehaviour
{
    public class Product
    {
        public string ID;
    }

    public static GSSInAppPurchases instance;
    /// <summary>Slot 0 removes ads, 1 unlocks all levels, 2 unlocks all vehicles.</summary>
    public Product[] SKUS;
    internal static bool answersPaid;
    internal static readonly List<string> bought = new List<string>();

    void Awake() => instance = this;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Store: purchase " + id);
        if (answersPaid)
        {
            bought.Add(id);
            listener.PurchaseSuccessful(id);
        }
        else listener.PurchaseFailed(id);
    }

    public static void restorePurchases(IGSSInAppPurchases listener)
    {
        Debug.Log($"Store: restore finds {bought.Count} purchase(s)");
        foreach (var id in bought.ToArray()) listener.PurchaseSuccessful(id);
    }
}
