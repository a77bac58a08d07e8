/*
 * Captures the screen with the menu camera switched off, so the interface is left out, and keeps
 * the last capture as a single texture. In the garage the capture fills the photo block. In a race
 * it becomes a small, pulsing preview in the results window, which can be switched to a big view.
 * Create is a coroutine and must run before Share or the previews have anything to use. The race
 * flag is set by Create and cleared on every scene load. The pulse coroutine is kept in
 * animate_element, so starting a new pulse or a big view stops the old one first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.IO;

//screenshots: the photo of the car in the garage and the shot of the race end on the results window; saved or shared
public class Screenshoter : MonoBehaviour {
  public static Screenshoter I;
  /// <summary>
  /// Set by Create only outside the garage and cleared on each scene load. While it is false,
  /// ShowInCompleteSmallPreview shows nothing.
  /// </summary>
  public static bool is_already_screenshoted_in_race = false;

  public Renderer complete_screenshot_renderer;
  public GameObject take_photo_butt;
  public Renderer garage_screenshot_renderer;
  public GameObject garage_share_block;
  public Vector3 big_preview_pos = Vector3.zero, big_preview_scale = Vector3.one;
  public string share_text = "Zombie Derby 2 #zombiederby";

  /// <summary>
  /// The only capture kept. Each Create destroys the previous texture before it makes a new one, so
  /// captures replace each other rather than pile up.
  /// </summary>
  private Texture2D screenshot;
  private Coroutine animate_element;
  private Vector3 small_preview_pos, small_preview_scale;

  void Awake() {
    I = this;
    //the small preview is where the renderer stands in the results window
    small_preview_pos = complete_screenshot_renderer.transform.localPosition;
    small_preview_scale = complete_screenshot_renderer.transform.localScale;
    // The handler is removed in OnDestroy, so later scene loads do not call into a destroyed
    // Screenshoter.
    SceneManager.sceneLoaded += SceneLoaded;
  }

  void OnDestroy() {
    SceneManager.sceneLoaded -= SceneLoaded;
  }

  void SceneLoaded(Scene scene, LoadSceneMode mode) {
    is_already_screenshoted_in_race = false;
    StopAnimateElement();
    complete_screenshot_renderer.gameObject.SetActive(false);
  }

  public IEnumerator Create() {
    bool is_race = !Menu.is_garage;
    if (is_race) {
      is_already_screenshoted_in_race = true;
    } else {
      // These garage buttons are hidden during the capture so they are not in the picture. They
      // are shown again once the pixels are read.
      take_photo_butt.SetActive(false);
      garage_share_block.SetActive(false);
    }

    //the shot is taken without the interface
    Menu.I.cam_menu.enabled = false;
    // Waits until this frame has finished rendering without the menu camera, so ReadPixels copies
    // the complete image and not a partly drawn one.
    yield return new WaitForEndOfFrame();

    if (screenshot != null) {
      Destroy(screenshot);
    }
    // The texture is the full screen size with no alpha and no mipmaps; a 1280x720 screen gives a
    // 1280x720 texture.
    screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
    // ReadPixels fills only the CPU copy of the texture. Apply uploads it, so the materials below
    // can show it.
    screenshot.Apply();
    Menu.I.cam_menu.enabled = true;
    Main.DebugLog("Screenshot: " + Screen.width + "x" + Screen.height);

    // The results renderer always gets the capture. The garage renderer gets it only outside a
    // race.
    complete_screenshot_renderer.material.mainTexture = screenshot;
    if (!is_race) {
      garage_screenshot_renderer.material.mainTexture = screenshot;
      garage_screenshot_renderer.gameObject.SetActive(true);
      take_photo_butt.SetActive(true);
      garage_share_block.SetActive(true);
    }
  }

  public IEnumerator Share(ShareType type) {
    if (screenshot == null) {
      yield break;
    }

    byte[] png = screenshot.EncodeToPNG();
    string file_name = "ZombieDerby2_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
    string path = Path.Combine(Application.persistentDataPath, file_name);

    // to_facebook passes the PNG bytes and writes no file. The other three cases first write the
    // PNG under persistentDataPath, and to_twitter passes that file path on.
    switch (type) {
      case ShareType.to_disk:
        File.WriteAllBytes(path, png);
        Main.DebugLog("Screenshot saved: " + path);
        break;

      case ShareType.to_vk:
        File.WriteAllBytes(path, png);
        Application.OpenURL("https://vk.com/share.php?url=" + WWW.EscapeURL("https://vk.com/zombie_derby") + "&title=" + WWW.EscapeURL(share_text));
        break;

      case ShareType.to_facebook:
        Menu.I.facebook_controller.PostImage(png, share_text);
        break;

      case ShareType.to_twitter:
        File.WriteAllBytes(path, png);
        Menu.I.twitter_controller.PostImage(path, share_text);
        break;
    }
    yield return null;
  }

  public void ShowInGarage() {
    Menu.I.w_take_photo.back_window = Menu.I.w_garage;
    // Puts the garage back in its state before a photo: the take-photo button is shown, and the
    // old photo and the share block are hidden.
    Menu.I.w_take_photo.Show(false);
    take_photo_butt.SetActive(true);
    garage_screenshot_renderer.gameObject.SetActive(false);
    garage_share_block.SetActive(false);
  }

  //the small preview of the race shot on the results, animated to draw the eye
  public void ShowInCompleteSmallPreview() {
    if (screenshot == null || !is_already_screenshoted_in_race) {
      return;
    }
    Transform tr = complete_screenshot_renderer.transform;
    tr.localPosition = small_preview_pos;
    tr.localScale = small_preview_scale;
    complete_screenshot_renderer.gameObject.SetActive(true);
    // Any running pulse is stopped first, so only one coroutine drives the preview scale.
    StopAnimateElement();
    animate_element = StartCoroutine(AnimateElement(tr));
  }

  public void ShowInCompleteBigPreview() {
    // The pulse is stopped first; otherwise it would keep rescaling and overwrite
    // big_preview_scale.
    StopAnimateElement();
    Transform tr = complete_screenshot_renderer.transform;
    tr.localPosition = big_preview_pos;
    tr.localScale = big_preview_scale;
    Menu.I.complete_main_block.SetActive(false);
    Menu.I.complete_screenshot_block.SetActive(true);
  }

  public void HideInComplete() {
    Menu.I.complete_screenshot_block.SetActive(false);
    Menu.I.complete_main_block.SetActive(true);
    // Returns to the main results block and shows the preview again at its small size, with the
    // pulse restarted.
    ShowInCompleteSmallPreview();
  }

  private IEnumerator AnimateElement(Transform tr) {
    while (true) {
      // k swings between 0.95 and 1.05 with a period of 2π/4, about 1.57 s. It uses real time, so
      // it keeps moving even when Time.timeScale is 0.
      float k = 1f + 0.05f * Mathf.Sin(Time.realtimeSinceStartup * 4f);
      tr.localScale = small_preview_scale * k;
      yield return null;
    }
  }

  public void StopAnimateElement() {
    if (animate_element != null) {
      StopCoroutine(animate_element);
      animate_element = null;
      // The scale is reset only when a pulse was running, so a scale set elsewhere, such as the
      // big preview, is otherwise left as it is.
      complete_screenshot_renderer.transform.localScale = small_preview_scale;
    }
  }
}
