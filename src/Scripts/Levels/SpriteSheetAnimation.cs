/*
 * Plays a columns by rows sprite sheet once at fps by shifting the material's texture offset,
 * restarting from frame 0 each time the object is enabled and disabling the object after the last
 * frame.
 */
using UnityEngine;

public class SpriteSheetAnimation : MonoBehaviour {
  public int columns = 4;
  public int rows = 4;
  public float fps = 30f;
  [System.NonSerialized]
  public Transform trans;
  private Material mat;
  private float timer;

  void Awake() {
    trans = transform;
    mat = GetComponent<Renderer>().material;
    mat.mainTextureScale = new Vector2(1f / columns, 1f / rows);
  }

  void OnEnable() {
    timer = 0f;
    SetFrame(0);
  }

  void Update() {
    timer += Time.deltaTime;
    int frame = (int)(timer * fps);
    if (frame >= columns * rows) {
      gameObject.SetActive(false);
    } else {
      SetFrame(frame);
    }
  }

  private void SetFrame(int frame) {
    int col = frame % columns;
    int row = frame / columns;
    // Rows run from the top down: with 4 rows, row 0 gets a y offset of 0.75.
    mat.mainTextureOffset = new Vector2((float)col / columns, 1f - (float)(row + 1) / rows);
  }
}
