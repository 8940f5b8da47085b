using UnityEngine;

public abstract class TouchArea : MonoBehaviour {
  void OnMouseDown() {
    OnColliderTouch();
  }

  protected abstract void OnColliderTouch();
}
