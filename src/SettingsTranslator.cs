/*
 * Only holds four TextMesh references; nothing in this class reads or writes them.
 */
using UnityEngine;

public class SettingsTranslator : MonoBehaviour {
  public TextMesh apps, facebook, support, rate;
}
