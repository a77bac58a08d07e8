/*
 * Shows one task row: the icon texture and text, with green text and the done mark when is_done,
 * white text and no mark otherwise.
 */
using UnityEngine;

public class LevelTaskGUI : MonoBehaviour {
  public Renderer icon;
  public TextMesh label;
  public GameObject done_mark;

  public void Set(Texture icon_texture, string text, bool is_done) {
    icon.material.mainTexture = icon_texture;
    label.text = text;
    label.color = is_done ? Menu.I.color_green_text : Color.white;
    done_mark.SetActive(is_done);
  }
}
