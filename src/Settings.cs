/*
 * Runs the settings screen: links to other apps, a social page, rating, and a support email
 * prefilled with device details. App links are keyed by short codes. The iOS openers try the app's
 * URL scheme first and fall back to a web link. The Android openers open a store page directly.
 * Start hides the iOS app list object, and LoadGame returns to the "Game" scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Settings : MonoBehaviour {
  /// <summary>
  /// Holds only five codes; "PaS" and "SS" have no entry, which is why only five Android openers
  /// exist.
  /// </summary>
  private static Dictionary<string, string> androidUrls = new Dictionary<string, string> {
    { "AT", "https://play.google.com/store/apps/details?id=cz.evretec.animaltrain" },
    { "PG", "https://play.google.com/store/apps/details?id=cz.evretec.playground" },
    { "ST", "https://play.google.com/store/apps/details?id=cz.evretec.safaritrain" },
    { "TtT", "https://play.google.com/store/apps/details?id=cz.evretec.tonythetruck" },
    { "Vroom", "https://play.google.com/store/apps/details?id=cz.evretec.vroom" },
  };

  /// <summary>
  /// iosSchemes and iosUrls share the same seven keys. A code missing from either would throw
  /// KeyNotFoundException in OpenIosUrl.
  /// </summary>
  private static Dictionary<string, string> iosSchemes = new Dictionary<string, string> {
    { "AT", "yomioanimaltrain" },
    { "PaS", "yomiomusic" },
    { "PG", "yomioplayground" },
    { "SS", "yomiosantassleigh" },
    { "ST", "yomiosafaritrain" },
    { "TtT", "yomiotonythetruck" },
    { "Vroom", "yomiovroom" },
  };

  /// <summary>
  /// The "ST" entry is itself a scheme link rather than a web link, so its fallback opens the same
  /// target as the scheme check.
  /// </summary>
  private static Dictionary<string, string> iosUrls = new Dictionary<string, string> {
    { "AT", "http://ad.apps.fm/OjdGfAXk67heZ17xxN-O1_E7og6fuV2oOMeOQdRqrE3cVgIBUT8egWi04zwg8q4bwhhpBcmZFiSnMCL2C1PLZ2Ii5VrEG5Jz1f6Am2gds6E" },
    { "PaS", "http://ad.apps.fm/ij2akP0eIlica5nLlsamV_E7og6fuV2oOMeOQdRqrE1w19tL0P4oZ1BopqEIR05lwhhpBcmZFiSnMCL2C1PLZzQRNob8UHHW4ekneAeFAAc" },
    { "PG", "http://ad.apps.fm/eVNqe0pxUdkJ9plAfVQu2_E7og6fuV2oOMeOQdRqrE3-0T4i7nQUfqGotnpacNoTwhhpBcmZFiSnMCL2C1PLZ2Ii5VrEG5Jz1f6Am2gds6E" },
    { "SS", "http://ad.apps.fm/IwR1FWk2pdZnVg2E9LIZyPE7og6fuV2oOMeOQdRqrE0g3kGpDoZNyroJUHJ3jOa0whhpBcmZFiSnMCL2C1PLZ2Ii5VrEG5Jz1f6Am2gds6E" },
    { "ST", "yomiosafaritrain://" },
    { "TtT", "http://ad.apps.fm/bxn65Esi_dTBGwrkARTzJ_E7og6fuV2oOMeOQdRqrE1OKHyEuZ9jcIZBcIVl3pQzwhhpBcmZFiSnMCL2C1PLZ2Ii5VrEG5Jz1f6Am2gds6E" },
    { "Vroom", "http://ad.apps.fm/FIQ4c1C1PhOF33M64kB6sfE7og6fuV2oOMeOQdRqrE2gOxxRz0WauK_nDwjfUj4PwhhpBcmZFiSnMCL2C1PLZ2Ii5VrEG5Jz1f6Am2gds6E" },
  };

  private static string facebookUrl = "https://www.facebook.com/AnimalTrainForToddlers";
  private static string facebookAppUrl = "fb://profile/390826754340448";
  private static string rateUrlAndroid = "https://play.google.com/store/apps/details?id=cz.evretec.safaritrain";
  private static string rateUrlIos = "https://itunes.apple.com/app/apple-store/id684043194?mt=8";

  private void Start() {
    // The leading slash makes Find look only for a root object named "Apps". If it is missing, the
    // call throws.
    GameObject.Find("/Apps/iOS").SetActive(false);
  }

  public void LoadGame() {
    Application.LoadLevel("Game");
  }

  public void OpenIosAT() {
    OpenIosUrl("AT");
  }

  public void OpenIosPaS() {
    OpenIosUrl("PaS");
  }

  public void OpenIosPG() {
    OpenIosUrl("PG");
  }

  public void OpenIosSS() {
    OpenIosUrl("SS");
  }

  public void OpenIosST() {
    OpenIosUrl("ST");
  }

  public void OpenIosTtT() {
    OpenIosUrl("TtT");
  }

  public void OpenIosVroom() {
    OpenIosUrl("Vroom");
  }

  /// <summary>
  /// Builds the scheme URL by appending "://" to the scheme. If CanOpenURL reports it can be
  /// opened, that URL opens the installed app; otherwise the matching iosUrls link is opened.
  /// </summary>
  void OpenIosUrl(string app) {
    if (CanOpenUrl.CanOpenURL(iosSchemes[app] + "://")) {
      Application.OpenURL(iosSchemes[app] + "://");
    } else {
      Application.OpenURL(iosUrls[app]);
    }
  }

  public void OpenAndroidAT() {
    OpenAndroidUrl(androidUrls["AT"]);
  }

  public void OpenAndroidPG() {
    OpenAndroidUrl(androidUrls["PG"]);
  }

  public void OpenAndroidST() {
    OpenAndroidUrl(androidUrls["ST"]);
  }

  public void OpenAndroidTtT() {
    OpenAndroidUrl(androidUrls["TtT"]);
  }

  public void OpenAndroidVroom() {
    OpenAndroidUrl(androidUrls["Vroom"]);
  }

  void OpenAndroidUrl(string url) {
    Application.OpenURL(url);
  }

  public void OpenFacebook() {
    Application.OpenURL(facebookUrl);
  }

  public void OpenRate() {
    Application.OpenURL(rateUrlAndroid);
  }

  public void OpenSupport() {
    // The body begins with blank lines and a "---" separator, so the user types above the device,
    // OS, language and version details.
    string email = "support@trainstudio.example";
    string body = EscapeURL("\r\n\r\n\r\n---" +
                            "\r\nDevice: " + SystemInfo.deviceModel +
                            "\r\nSystem Version: " + SystemInfo.operatingSystem +
                            "\r\nLanguage: " + Application.systemLanguage +
                            "\r\nVersion: Safari Train (Unity)");

    Application.OpenURL("mailto:" + email + "?body=" + body);
  }

  private string EscapeURL(string url) {
    return WWW.EscapeURL(url).Replace("+", "%20");
  }
}
