using UnityEngine;

public class UIButton : MonoBehaviour {
  public void SetText(string text) {
    transform.Find("Background/Text").GetComponent<TextMesh>().text = text;
  }
}
