/*
 * Loads the languages and the texts for every key from a JSON text resource in Awake, then picks
 * the saved language or a platform default. DoTranslate looks up the text for a key in the current
 * language. SwitchLang moves to the next language, saves the choice and redraws the flag, the name
 * and the social panels.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class Translate : MonoBehaviour {
  public static Translate I;
  /// <summary>
  /// Index shared by lang_codes, lang_names and lang_flags, so all three must list the languages in
  /// the same order.
  /// </summary>
  public static int lang_id = 0;

  public Texture2D[] lang_flags; //one per language, in the order of the translations file

  private static string translations_file = "translations";
  private List<string> lang_codes = new List<string>();
  private List<string> lang_names = new List<string>();
  private Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

  void Awake() {
    I = this;
    LoadTranslations();

    // IndexOf returns -1 when "ru" is absent; the range check below then falls back to 0.
    int default_lang_id = BridgePHP.sn == SN_PLATFORM.WEBGL_VK ? lang_codes.IndexOf("ru") : 0;
    lang_id = Main.GET_SecurePlayersPrefs("lang", default_lang_id);
    // A saved index left over from a longer language list is reset to the first language.
    if (lang_id < 0 || lang_id >= lang_codes.Count) {
      lang_id = 0;
    }
  }

  void Start() {
    UpdateLangElements();
  }

  private void LoadTranslations() {
    TextAsset asset = Resources.Load(translations_file) as TextAsset;
    // Expects {"languages":[{"code","name"}...],"texts":{key:{code:text}}}; GetProperty throws if
    // either top-level section is missing.
    using (JsonDocument doc = JsonDocument.Parse(asset.text)) {
      foreach (JsonElement lang in doc.RootElement.GetProperty("languages").EnumerateArray()) {
        lang_codes.Add(lang.GetProperty("code").GetString());
        lang_names.Add(lang.GetProperty("name").GetString());
      }
      foreach (JsonProperty key in doc.RootElement.GetProperty("texts").EnumerateObject()) {
        Dictionary<string, string> by_lang = new Dictionary<string, string>();
        foreach (JsonProperty text in key.Value.EnumerateObject()) {
          by_lang[text.Name] = text.Value.GetString();
        }
        texts[key.Name] = by_lang;
      }
    }
    Main.DebugLog("Translate: " + texts.Count + " keys, languages: " + string.Join(", ", lang_codes));
  }

  public string DoTranslate(string key) {
    Dictionary<string, string> by_lang;
    string text;
    // When the key or its text for the current language is missing, the error is logged and the
    // key itself is returned, so the key shows on screen.
    if (texts.TryGetValue(key, out by_lang) && by_lang.TryGetValue(lang_codes[lang_id], out text)) {
      return text;
    }
    Main.DebugLogError("Translate: no text for key \"" + key + "\" in language " + lang_codes[lang_id]);
    return key;
  }

  public void SwitchLang() {
    // Wraps around: with three languages, index 2 goes back to 0.
    lang_id = (lang_id + 1) % lang_codes.Count;
    Main.SET_SecurePlayersPrefs("lang", lang_id);
    Main.DebugLog("SwitchLang: " + lang_codes[lang_id]);

    UpdateLangElements();
    Menu.I.ShowSettings(false);
  }

  private void UpdateLangElements() {
    Menu.I.setting_lang_flag.material.mainTexture = lang_flags[lang_id];
    Menu.I.setting_lang_text_mesh.text = lang_names[lang_id];

    //VK is for russian speaking players; Zombie Derby 1 is in the stores of these platforms
    bool is_vk = lang_codes[lang_id] == "ru";
    // The two flags pick exactly one of the four social panels; for example, "ru" on a store
    // platform turns on only panel_social_with_vk_zd1.
    bool is_zd1 = BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE
                  || BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.TIZEN;
    Menu.I.panel_social.SetActive(!is_vk && !is_zd1);
    Menu.I.panel_social_zd1.SetActive(!is_vk && is_zd1);
    Menu.I.panel_social_with_vk.SetActive(is_vk && !is_zd1);
    Menu.I.panel_social_with_vk_zd1.SetActive(is_vk && is_zd1);
  }
}
