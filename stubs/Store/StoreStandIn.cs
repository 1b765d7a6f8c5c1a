// Stand-in for the in-app billing store: every purchase is refused unless a test sets Paid.
using UnityEngine;

public static class StoreStandIn
{
    public static bool Paid;

    public static bool Purchase(string productId)
    {
        Debug.Log(Paid ? "Store: paid for " + productId : "Store: purchase of " + productId + " refused, not paid");
        return Paid;
    }
}
