using System.Collections.Generic;
using UnityEngine;

public class Translator {
  public static readonly Translator Instance = new Translator();

  static readonly Dictionary<SystemLanguage, Dictionary<string, string>> translations = new Dictionary<SystemLanguage, Dictionary<string, string>> {
    { SystemLanguage.Czech, new Dictionary<string, string> { { "Restore now!", "Obnovit nyní!" } } },
  };

  public string Translate(string text) {
    Dictionary<string, string> table;
    string translation;

    if (translations.TryGetValue(Application.systemLanguage, out table) && table.TryGetValue(text, out translation)) {
      return translation;
    }

    return text;
  }

  public string Translate(string text, string placeholder, string value) {
    return Translate(text).Replace(placeholder, value);
  }
}
