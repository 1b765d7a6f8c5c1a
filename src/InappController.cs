using UnityEngine;

/// <summary>
/// In-app purchases: asks the store, and on a paid answer grants the product through the shop's
/// own success method.
/// </summary>
public static class InappController
{
    private const string Prefix = "com.mirorex.legend.guardians.";

    public static void Buy(string productId)
    {
        if (!StoreStandIn.Purchase(productId))
        {
            Debug.Log("In-app purchase of " + productId + " not paid, nothing granted");
            return;
        }
        switch (productId)
        {
            case Prefix + "kamadier":
                Object.FindObjectOfType<ShopBundle>().BuyKamardierSuccess();
                break;
            case Prefix + "bundle1":
                Object.FindObjectOfType<ShopBundle>().AfterBuyBundleMaterial(2);
                break;
            case Prefix + "bundle2":
                Object.FindObjectOfType<ShopBundle>().AfterBuyBundleMaterial(3);
                break;
            case Prefix + "bundle.soulguardian":
                Object.FindObjectOfType<ShopBundleHero>().BuySuccessBundleSoulGuardian();
                break;
        }
    }
}
