// Stands in for the in-app billing plug-in; billing is not rebuilt: payments fail, nothing is restored.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProduct {
  public string productId;
  public string price;

  public override string ToString() {
    return productId + ", " + price;
  }
}

public class GooglePurchase {
}

public class GoogleSkuInfo {
}

public static class GoogleIABManager {
  public static event Action billingSupportedEvent;
  public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

  internal static void RaiseBillingSupported() {
    billingSupportedEvent?.Invoke();
  }

  internal static void RaiseQueryInventorySucceeded() {
    queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
  }
}

public static class IAP {
  public static readonly List<IAPProduct> catalog = new List<IAPProduct>();
  public static bool takesPaymentsInTests;

  public static void init(string androidPublicKey) {
    Engine.NextFrame(GoogleIABManager.RaiseBillingSupported);
  }

  public static void requestProductData(string[] iosProductIds, string[] androidSkus, Action<List<IAPProduct>> completionHandler) {
    GoogleIABManager.RaiseQueryInventorySucceeded();
    completionHandler(catalog.Where(product => androidSkus.Contains(product.productId)).ToList());
  }

  public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler) {
    completionHandler(takesPaymentsInTests, takesPaymentsInTests ? null : "The payment failed.");
  }

  public static void restoreCompletedTransactions(Action<string> completionHandler) {
  }
}
