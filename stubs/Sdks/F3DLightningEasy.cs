// Stand-in of Forge3D's lightning beam: a line from the emitter along its forward ray to the point it hits.
using UnityEngine;

public class F3DLightningEasy : MonoBehaviour {
  public LineRenderer lineRenderer;
  [HideInInspector]
  public Vector3 hit_point;

  private const float max_beam_length = 20f;

  public void Raycast() {
    RaycastHit hit;
    if (Physics.Raycast(transform.position, transform.forward, out hit, max_beam_length)) {
      hit_point = hit.point;
    }
    lineRenderer.SetPosition(0, transform.position);
    lineRenderer.SetPosition(1, hit_point);
  }
}
