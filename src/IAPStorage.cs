using UnityEngine;

public static class IAPStorage {
  const string purchasedKey = "purchased";

  public static bool IsPurchased() {
    return PlayerPrefs.GetInt(purchasedKey) == 1;
  }

  public static void SetPurchased(bool isPurchased) {
    PlayerPrefs.SetInt(purchasedKey, isPurchased ? 1 : 0);
    PlayerPrefs.Save();
  }
}
