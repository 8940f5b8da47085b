/*
 * Loads the store and settings scenes directly and checks their text, their timeouts and the lines
 * they print. With payments off, a purchase fails and the store stays loaded. Links are checked
 * through the Open URL lines in the captured output.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
  const string priceText = "Store/Purchase Button/Background/Text", restoreText = "Store/Restore Button/Background/Text";

  [Fact]
  public void TheStoreShowsThePriceAndFailsUnpaid() {
    Load("IAP");
    Do("wait 1.1");
    Assert.Equal("$1.99", Text(priceText));
    Assert.False(Active("Store/Spinner"));
    Assert.True(Active("Store/Purchase UI"));
    Assert.Equal("Restore now!", Text(restoreText));
    Do("send Store Purchase", "send Store Restore", "wait 0.1");
    Assert.Contains("IAP: purchase failed " + Scenes.productId, Output);
    Assert.False(IAPStorage.IsPurchased());
    Assert.Equal("IAP", Application.loadedLevelName);
    Do("send Store BackTap", "wait 0.1");
    Assert.Equal("Game", Application.loadedLevelName);
  }

  [Fact]
  public void WithNoProductTheErrorShowsAfterTheTimeout() {
    Load("IAP");
    // Clearing the catalog after the load leaves no product to find; the error is expected to
    // appear between 10 and 11.1 seconds.
    IAP.catalog.Clear();
    Do("wait 10");
    Assert.False(Active("Store/Error Message"));
    Do("wait 1.1");
    Assert.True(Active("Store/Error Message"));
    Assert.False(Active("Store/Purchase UI"));
  }

  [Fact]
  public void TheRestoreButtonIsTranslated() {
    // The UI culture is process wide, so it is put back in finally even when the assertion fails,
    // and other tests keep their own language.
    CultureInfo culture = CultureInfo.CurrentUICulture;
    CultureInfo.CurrentUICulture = new CultureInfo("cs-CZ");
    try {
      Load("IAP");
      Assert.Equal("Obnovit nyní!", Text(restoreText));
    } finally {
      CultureInfo.CurrentUICulture = culture;
    }
  }

  [Fact]
  public void TheSettingsOpenTheirLinks() {
    Load("Settings");
    Assert.False(Part("Apps/iOS").gameObject.activeSelf);
    Do("send Settings OpenAndroidVroom", "send Settings OpenFacebook", "send Settings OpenSupport");
    Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=cz.evretec.vroom", Output);
    Assert.Contains("Open URL: https://www.facebook.com/", Output);
    Assert.Contains("Open URL: mailto:support@trainstudio.example?body=%0d%0a%0d%0a%0d%0a---%0d%0aDevice%3a%20", Output);
    Assert.Contains("%0d%0aLanguage%3a%20" + Application.systemLanguage + "%0d%0aVersion%3a%20", Output);
    Do("send Settings OpenRate", "send Settings OpenAndroidST");
    // When the output ends in a newline, the last split element is empty, so [^2] is the last
    // printed line, the one from OpenAndroidST. Finding it twice shows OpenRate opened the same
    // address.
    string rate = Output.Split(System.Environment.NewLine)[^2];
    Assert.StartsWith("Open URL: https://", rate);
    Assert.Equal(2, Count(rate));
    Do("send Settings LoadGame", "wait 0.1");
    Assert.Equal("Game", Application.loadedLevelName);
  }

  [Fact]
  public void IosLinksOpenTheAppWhenItIsInstalled() {
    Load("Settings");
    Do("send Settings OpenIosPG");
    Assert.Contains("Open URL: http://ad.apps.fm/eVNqe0pxUdkJ9plAfVQu", Output);
    // Registering the scheme as installed makes the same message open the app's own scheme instead
    // of the web link.
    CanOpenUrl.installedSchemes.Add("yomioplayground");
    Do("send Settings OpenIosPG");
    Assert.Contains("Open URL: yomioplayground://", Output);
  }
}
