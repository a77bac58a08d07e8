/*
 * Walks a zombie toward the road line x = 0 and toward the approaching car while the race runs;
 * Start picks its speed by type, Update moves, grounds and sways it, and ZombieTankDeath blows it
 * up.
 */
using UnityEngine;

public class Zombie : MonoBehaviour {
  public ZombieType type;
  public int health = 1;
  public float impulse = 0.1f;
  public bool always_impulse = false;
  public Transform barrel_trans;
  public float activate_distance = 35f;
  [System.NonSerialized]
  public Transform ztr;
  private float speed;
  private float step_time;

  void Awake() {
    ztr = transform;
  }

  void Start() {
    switch (type) {
    case ZombieType.crawl:
      speed = 0.3f;
      break;
    case ZombieType.walk:
      speed = 0.7f;
      break;
    case ZombieType.run:
      speed = 2.2f;
      break;
    case ZombieType.with_barrel:
      speed = 0.6f;
      break;
    case ZombieType.fat:
      speed = 0.5f;
      break;
    case ZombieType.tank:
      speed = 0.4f;
      break;
    }
    // Random starting phase of the sway, so zombies placed together sway out of step.
    step_time = Random.Range(0f, 10f);
  }

  void Update() {
    if (!CarController.is_started) return;
    Vector3 car_pos = CarController.I.mytrans.position;
    Vector3 pos = ztr.position;
    // Stops once the car has passed the zombie (larger z), or while the car is still farther than
    // activate_distance behind it.
    if (car_pos.z > pos.z || pos.z - car_pos.z > activate_distance) return;
    // к дороге и навстречу машине
    Vector3 dir = new Vector3(-pos.x, 0f, car_pos.z - pos.z);
    // The direction is zero at x = 0 and level with the car, and Normalize needs a length.
    if (dir.sqrMagnitude < 0.01f) return;
    dir.Normalize();
    pos += dir * speed * Time.deltaTime;
    RaycastHit hit;
    // Casts down from 1 unit above the new position; on a miss the height stays as it was.
    if (Physics.Raycast(pos + Vector3.up, -Vector3.up, out hit, 3f, (1 << 15))) {
      pos.y = hit.point.y;
    }
    ztr.position = pos;
    step_time += Time.deltaTime * speed * 6f;
    float sway = type == ZombieType.crawl ? 0f : Mathf.Sin(step_time) * (type == ZombieType.run ? 4f : 8f);
    ztr.rotation = Quaternion.LookRotation(dir) * Quaternion.Euler(0f, 0f, sway);
  }

  public void ZombieTankDeath() {
    health = 0;
    CarController.I.ShowExplosion(ObjectPullType.Expl_Fast_Big, ztr.position, Quaternion.Euler(0f, -50f, 0f));
    SoundScript.PlaySound(SoundScript.Explosion);
    CarController.I.VibroExplosion();
  }
}
