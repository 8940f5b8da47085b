/*
 * Sets this button's label to the translated "Restore now!" text at startup.
 */
using UnityEngine;

public class RestoreButton : GameBehaviour {
  private void Start() {
    GetComponent<UIButton>().SetText(Translator.Instance.Translate("Restore now!"));
  }
}
