// Stand-in of the ReadySprings library: damped springs (unit mass, stiffness and damping ratio) stepped once per physics step.
using UnityEngine;

[System.Serializable]
public class SpringParams {
  public float stiffness;
  public float dampingRatio;

  public SpringParams(float stiffness, float dampingRatio) {
    this.stiffness = stiffness;
    this.dampingRatio = dampingRatio;
  }
}

namespace ReadySprings {

  [System.Serializable]
  public abstract class Spring {
    [SerializeField]
    protected float stiffness = 100f;
    public float dampingRatio = 1f;

    public void SetParams(SpringParams p) {
      stiffness = p.stiffness;
      dampingRatio = p.dampingRatio;
    }

    // x'' = -stiffness * offset - 2 * dampingRatio * sqrt(stiffness) * x', one implicit Euler step: the new velocity.
    protected float StepVel(float vel, float offset, float dt) {
      float damping = 2f * dampingRatio * Mathf.Sqrt(stiffness);
      return (vel - dt * stiffness * offset) / (1f + dt * damping + dt * dt * stiffness);
    }

    protected Vector3 StepVel(Vector3 vel, Vector3 offset, float dt) {
      return new Vector3(StepVel(vel.x, offset.x, dt), StepVel(vel.y, offset.y, dt), StepVel(vel.z, offset.z, dt));
    }
  }

  // A value pulled toward desValue: Update(value) returns how much the value moves this step.
  public class SpringFloat : Spring {
    public float desValue;
    public float currentVel;

    public float Update(float value) {
      float dt = Time.deltaTime;
      currentVel = StepVel(currentVel, value - desValue, dt);
      return currentVel * dt;
    }
  }

  // A direction turned toward the direction desValue; currentVel is an angular velocity (rad/s).
  // Update(dir) returns the change of angular velocity this step.
  public class SpringDirVec3 : Spring {
    public Vector3 desValue;
    public Vector3 currentVel;

    public Vector3 Update(Vector3 dir) {
      Vector3 axis = Vector3.Cross(dir, desValue);
      Vector3 turn = Vector3.zero;
      if (axis.sqrMagnitude > 1e-12f) {
        turn = axis.normalized * (Vector3.Angle(dir, desValue) * Mathf.Deg2Rad);
      }
      Vector3 vel = StepVel(currentVel, -turn, Time.deltaTime);
      Vector3 change = vel - currentVel;
      currentVel = vel;
      return change;
    }
  }

  // Euler angles pulled toward desValue (each axis wrapped to the shortest way); currentVel in rad/s.
  // Angles in and out are radians, or degrees when radianOutput is false. Update(angles) returns how much they move this step.
  public class SpringAngVec3 : Spring {
    public Vector3 desValue;
    public Vector3 currentVel;
    public bool radianOutput = true;

    public Vector3 Update(Vector3 angles) {
      float to_deg = radianOutput ? Mathf.Rad2Deg : 1f;
      Vector3 offset = new Vector3(
        Mathf.DeltaAngle(desValue.x * to_deg, angles.x * to_deg),
        Mathf.DeltaAngle(desValue.y * to_deg, angles.y * to_deg),
        Mathf.DeltaAngle(desValue.z * to_deg, angles.z * to_deg)) * Mathf.Deg2Rad;
      float dt = Time.deltaTime;
      currentVel = StepVel(currentVel, offset, dt);
      return currentVel * dt * (radianOutput ? 1f : Mathf.Rad2Deg);
    }

    public void AddImpulse(Vector3 impulse) {
      currentVel += impulse;
    }
  }
}

namespace SerializableSprings {

  [System.Serializable]
  public class SpringDirVec3 : ReadySprings.SpringDirVec3 {
  }
}
