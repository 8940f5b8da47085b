/*
 * Shows a spinner until IAPStore has product data, then writes the translated price into the
 * button text. If no data has arrived after connectionTimeout seconds, it shows an error instead.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class PurchaseButton : GameBehaviour {
  public IAPStore store;
  public GameObject spinner;
  public GameObject errorMessage;
  public GameObject purchaseUI;
  public float connectionTimeout;
  private TextMesh purchaseText;
  private float connectionTime;

  private void Start() {
    connectionTime = Time.time;
    StartCoroutine(WaitForProduct());
    purchaseText = transform.Find("Background/Text").GetComponent<TextMesh>();
  }

  System.Collections.IEnumerator WaitForProduct() {
    // Polls once a second. After the timeout it shows the error but keeps polling, so data that
    // arrives late still switches the UI back.
    while (store.product == null) {
      if (connectionTime + connectionTimeout < Time.time) {
        errorMessage.SetActive(true);
        purchaseUI.SetActive(false);
      }

      yield return new WaitForSeconds(1);
    }

    // Replaces the "%price%" placeholder in the translated text with the product's price.
    purchaseText.text = Translator.Instance.Translate("%price%", "%price%", store.product.price);
    errorMessage.SetActive(false);
    purchaseUI.SetActive(true);
    spinner.SetActive(false);
  }
}
