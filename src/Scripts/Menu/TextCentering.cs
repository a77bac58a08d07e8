using UnityEngine;

public class TextCentering : MonoBehaviour {
  //the icon drawn left of the text (coin); the text mesh is anchored at its left
  public Renderer icon;
  public float spacing = 0.1f;

  //centers icon + text as one group on the parent's origin
  public void Centering() {
    Transform trans = transform;
    float text_width = GetComponent<Renderer>().bounds.size.x;
    float icon_width = icon.bounds.size.x;
    float left = trans.parent.position.x - (icon_width + spacing + text_width) * 0.5f;

    Vector3 pos = trans.position;
    pos.x = left + icon_width + spacing;
    trans.position = pos;

    Transform icon_trans = icon.transform;
    Vector3 icon_pos = icon_trans.position;
    icon_pos.x = left + icon_width * 0.5f;
    icon_trans.position = icon_pos;
  }
}
