using System;
using System.Collections;
using UnityEngine;

public class GameBehaviour : MonoBehaviour {
  protected IEnumerator WaitThenCallback(float seconds, Action callback) {
    yield return new WaitForSeconds(seconds);
    callback();
  }
}
