/*
 * On touch, passes this object's name to the ParentalGate found by scene path at Start.
 */
using UnityEngine;

public class KeyboardKey : TouchArea {
  ParentalGate gate;

  void Start () {
    gate = GameObject.Find("The Game/Camera/2. Parental control").GetComponent<ParentalGate>();
  }

  protected override void OnColliderTouch () {
    gate.KeyPressed(transform.name);
  }
}
