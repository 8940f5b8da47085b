using UnityEngine;

public enum Swipe { None, Left, Right }

public class SwipeManager : MonoBehaviour {
  public static Swipe swipeDirection;
  const float minSwipeLength = 100;
  Vector3 pressPosition;

  void Update() {
    swipeDirection = Swipe.None;

    if (Input.GetMouseButtonDown(0)) {
      pressPosition = Input.mousePosition;
    } else if (Input.GetMouseButtonUp(0)) {
      Vector3 move = Input.mousePosition - pressPosition;

      if (Mathf.Abs(move.x) >= minSwipeLength && Mathf.Abs(move.x) > Mathf.Abs(move.y)) {
        swipeDirection = move.x > 0 ? Swipe.Right : Swipe.Left;
      }
    }
  }
}
