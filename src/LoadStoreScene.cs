/*
 * Opens the "IAP" scene only after the scene's parental gate is passed.
 */
using UnityEngine;

public class LoadStoreScene : GameBehaviour {
  private ParentalGate gate;

  private void Start() {
    gate = GameObject.Find("The Game/Camera/2. Parental control").GetComponent<ParentalGate>();
  }

  public void ShowParental() {
    // The scene load runs only after the gate succeeds.
    gate.ProtectFromKids(null, () => {
      Application.LoadLevel("IAP");
    });
  }
}
