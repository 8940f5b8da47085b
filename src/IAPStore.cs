/*
 * Connects a single non-consumable in-app purchase to the IAP plugin and to IAPStorage's stored
 * purchased flag. Awake applies the stored flag and initializes the plugin with the Android key.
 * Purchase, Restore and the Google inventory event all go through UnlockProducts, which writes the
 * flag and loads SceneAfterPurchase whenever the purchase is confirmed. When billing is reported
 * as supported, the product data is requested and kept in `product`, which PurchaseButton polls to
 * show the price.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPStore : GameBehaviour {
  public string androidPublicKey;
  public string androidSku;
  public string iosProductId;
  public string SceneAfterPurchase;
  /// <summary>
  /// Stays null until billingSupportedEvent receives a non-empty product list.
  /// </summary>
  public IAPProduct product;

  /// <summary>
  /// If the stored flag is already true, UnlockProducts loads SceneAfterPurchase right away, before
  /// InitIAP runs.
  /// </summary>
  private void Awake() {
    UnlockProducts(IAPStorage.IsPurchased());
    Debug.Log("IAP: Is purchased at startup: " + IAPStorage.IsPurchased());
    InitIAP();
  }

  public void Unlock() {
    UnlockProducts(true);
  }

  /// <summary>
  /// The Android SKU is used as the product id. A failed purchase writes false to storage, not just
  /// a log entry.
  /// </summary>
  public void Purchase() {
    string productId = androidSku;
    Debug.Log("IAP: purchase begin: " + productId);

    IAP.purchaseNonconsumableProduct(productId, (bool didSucceed, string errorMessage) => {
      if (didSucceed) {
        Debug.Log("IAP: purchase completed: " + productId);
        UnlockProducts(true);
      } else {
        Debug.LogWarning("IAP: purchase failed " + productId);
        UnlockProducts(false);
      }
    });
  }

  public void Restore() {
    // The callback runs once for each restored product, and each call unlocks and reloads the
    // scene.
    IAP.restoreCompletedTransactions((string product) => {
      Debug.Log("IAP: restore completed: " + product);
      UnlockProducts(true);
    });
  }

  public void BackTap() {
    Application.LoadLevel(SceneAfterPurchase);
  }

  public void LoadPurchasedLevel() {
    Application.LoadLevel(SceneAfterPurchase);
  }

  void UnlockProducts(bool isPurchased) {
    IAPStorage.SetPurchased(isPurchased);

    if (isPurchased) {
      LoadPurchasedLevel();
    }
  }

  void InitIAP() {
    IAP.init(androidPublicKey);
    Debug.Log("IAP: init");
  }

  /// <summary>
  /// These subscriptions are removed in OnDisable so the static events don't keep calling a
  /// disabled or destroyed store.
  /// </summary>
  void OnEnable() {
    GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
    GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
  }

  void OnDisable() {
    GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
  }

  void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
    // Only exactly one owned purchase counts as bought. Zero or several purchases leave the flag
    // unchanged.
    if (purchases.Count == 1) {
      IAPStorage.SetPurchased(true);
      UnlockProducts(true);
    }
  }

  void billingSupportedEvent() {
    // Only the first returned product is kept. A null or empty list leaves `product` null, so
    // PurchaseButton keeps waiting.
    IAP.requestProductData(new string[] { iosProductId }, new string[] { androidSku }, (List<IAPProduct> productList) => {
      if (productList != null && productList.Count > 0) {
        product = productList[0];
        Debug.Log("IAP: " + product.ToString());
      } else {
        Debug.Log("IAP: Product list is empty!");
      }
    });
  }
}
