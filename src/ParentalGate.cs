using UnityEngine;

public class ParentalGate : MonoBehaviour {
  bool isShown;
  string answer,
         keys;
  System.Action onWrongAnswer,
                onRightAnswer;

  public void ProtectFromKids(System.Action onWrongAnswer, System.Action onRightAnswer) {
    if (isShown) {
      return;
    }

    int a = Random.Range(3, 10),
        b = Random.Range(3, 10);
    answer = (a * b).ToString();
    keys = "";
    this.onWrongAnswer = onWrongAnswer;
    this.onRightAnswer = onRightAnswer;
    GetComponent<TextMesh>().text = a + " x " + b + " = ?";
    isShown = true;
    gameObject.MoveBy(new Vector3(0, -38), 1, 0, iTween.EaseType.easeOutBounce);
  }

  public void KeyPressed(string key) {
    if (!isShown) {
      return;
    }

    keys += key;

    if (keys.Length == answer.Length) {
      isShown = false;
      gameObject.MoveBy(new Vector3(0, 38), 0.5f, 0, iTween.EaseType.linear);

      if (keys == answer) {
        onRightAnswer();
      } else if (onWrongAnswer != null) {
        onWrongAnswer();
      }
    }
  }
}
