// Stands in for the iOS plug-in that tells whether an app for a URL's scheme is installed; on this device none is.
using System.Collections.Generic;

public static class CanOpenUrl {
  public static readonly HashSet<string> installedSchemes = new HashSet<string>();

  public static bool CanOpenURL(string url) {
    return installedSchemes.Contains(url.Split("://")[0]);
  }
}
