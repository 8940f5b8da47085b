// Stands in for the Unity engine's application, time, input, log, preferences and system services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Web;

namespace UnityEngine {
  public enum SystemLanguage { Czech, Dutch, English, French, German, Italian, Polish, Portuguese, Russian, Slovak, Spanish, Unknown }

  public static class Application {
    public static int targetFrameRate = 60;

    public static string loadedLevelName { get; internal set; }

    public static SystemLanguage systemLanguage {
      get {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        while (!culture.IsNeutralCulture && culture.Name != "") {
          culture = culture.Parent;
        }
        if (culture.Name == "") {
          return SystemLanguage.English;
        }
        return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
      }
    }

    public static void LoadLevel(string name) {
      Engine.pendingLevel = name;
    }

    public static void OpenURL(string url) {
      Console.WriteLine("Open URL: " + url);
    }
  }

  public static class Time {
    public static float deltaTime => 1f / Application.targetFrameRate;

    public static float time => (float)Engine.frameCount / Application.targetFrameRate;
  }

  public static class Input {
    public static Vector3 mousePosition;
    public static bool mouseButtonPressed;
    internal static bool wasMouseButtonPressed;

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonPressed && !wasMouseButtonPressed;

    public static bool GetMouseButtonUp(int button) => button == 0 && !mouseButtonPressed && wasMouseButtonPressed;
  }

  public static class Debug {
    public static void Log(object message) {
      Console.WriteLine(message);
    }

    public static void LogWarning(object message) {
      Console.WriteLine(message);
    }
  }

  public static class PlayerPrefs {
    internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0) {
      return values.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value) {
      values[key] = value;
    }

    public static void Save() {
    }
  }

  public static class SystemInfo {
    public static string deviceModel => Environment.MachineName;

    public static string operatingSystem => RuntimeInformation.OSDescription;
  }

  public static class WWW {
    public static string EscapeURL(string s) {
      return HttpUtility.UrlEncode(s);
    }
  }
}
