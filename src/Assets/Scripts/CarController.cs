/*
 * Drives the player's car in a race. Awake makes an instance the static I, unless one already
 * exists in a race scene. Start resets the shared static race state and builds wheels, weapons and
 * effect pools from the shop upgrades. Update reads touch and tilt input into the static accel and
 * the steer field, FixedUpdate turns them into wheel torque, pitch torque and spring
 * stabilisation, and LateUpdate moves the camera. Triggers and collisions send obstacles to the
 * Kill methods, which add points, slow the car through Impulse and play pooled effects. A crash
 * goes through DestroyWheels to either a revive window or Finish, which saves results and fills
 * the results window.
 */
using pr = ReadySprings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarController : MonoBehaviour {
	/// <summary>
	/// Number of canisters a transport run starts with. It is also the denominator of the canister
	/// counters on the HUD and in the results window.
	/// </summary>
	public const int fuel_canister_count_max = 3;
	/// <summary>
	/// Points for each canister still carried at a transport finish, e.g. 3 canisters add 600.
	/// Finish adds them after the coin reward has already been worked out from points, so they
	/// change the saved score but not the coins.
	/// </summary>
	public const int points_for_fuel_canister = 200;

	/// <summary>
	/// Shared throttle for the current frame. Controls, Nitro and the Finish coroutine write it;
	/// FixedUpdate, HandleMotor and Update read it. A negative value brakes (pre-start and
	/// finish_stop use -1) and 0 coasts. Values from 0 up to but not including 1.02 burn fuel.
	/// Values above 1 add the nitro push in FixedUpdate and raise the speed cap by 10.
	/// </summary>
	public static float accel = -1f;
    /// <summary>
    /// Start does not reset this static, so the save-fuel check in Controls can fire in at most
    /// three races per session.
    /// </summary>
    public static int count_check_accel = 0;
    /// <summary>
    /// End of the current combo window. ZombieCombo sets it, and kills before this time grow the
    /// combo.
    /// </summary>
    public static float zombie_kill_last_time = 0f;

    /// <summary>
    /// Count of active wheel colliders, derived in WheelsInit from the wheel arrays (5 becomes 4, 7
    /// becomes 6). HandleMotor divides motor torque by it.
    /// </summary>
    private int wheels_count = 4;
    /// <summary>
    /// Suspension travel for every wheel collider. SetWheelParams also places each collider object
    /// half of this above its visual wheel, e.g. 0.1 up for 0.2.
    /// </summary>
    public float suspensionDistance = 0.2f;
    public float springs = 2f;
    public float dampers = 0.01f;
    public float wheelRadius = 1f;
    /// <summary>
    /// Base drive torque. Wheel upgrades multiply it by 1.025 or 1.05. HandleMotor turns it into
    /// per-wheel motor torque and derives the brake torque from it.
    /// </summary>
    public float torque = 560f;
    /// <summary>
    /// Speed cap in km/h. HandleMotor uses it (+10 under nitro), as do the speedometer arrow, the
    /// engine pitch and the splatter bonus default.
    /// </summary>
    public int max_speed = 200;
    /// <summary>
    /// FixedUpdate applies 0.75 of this as forward acceleration while accel is above 1. On
    /// ghost-playable levels cars 1 and 2 lose 1 of it unless they drive level 2 and level 3
    /// respectively.
    /// </summary>
    public float nitro_power = 7f;
    /// <summary>
    /// Pitch torque per unit of steer. It is cut to a third while wheels 0 and 2 both touch the
    /// ground.
    /// </summary>
    public float steer_sens = 0.1f;
    /// <summary>
    /// HandleMotor overwrites this on every braking step: torque/2 when accel is below 0, torque/70
    /// when coasting above 15 km/h.
    /// </summary>
    private float brakeTorque = 1000f;
    public float wheelWeight = 3f;
    /// <summary>
    /// SetWheelParams copies this forward-friction stiffness into each wheel collider. Wheel
    /// upgrades raise it to 1.2 or 1.7 before the colliders are built.
    /// </summary>
    public float stiffness = 0.6f;
    /// <summary>
    /// Scales every slowdown made by Impulse and the visual shake it triggers.
    /// </summary>
    public float impulse_decrease = 1f;
    /// <summary>
    /// Entered in degrees, but Awake replaces it with its cosine. Note that Fire does not read it.
    /// </summary>
    public float maxShootAng = 10f;

    /// <summary>
    /// Added once, at the end of Start, to the rigidbody's computed centre of mass.
    /// </summary>
    public Vector3 shiftCentre = new Vector3(0f, -0.25f, 0f);
    public int health = 1000;
    /// <summary>
    /// Holds the inspector value of health so that CheckPoint can restore it.
    /// </summary>
    private int start_health = 1000;
    /// <summary>
    /// Current fuel. CheckItemsUpgrades replaces it with a value between min_fuel and max_fuel.
    /// Update burns fuel_decrease per second of normal throttle and clamps the result to [0,
    /// max_fuel].
    /// </summary>
    private float fuel = 1500;
    /// <summary>
    /// Fuel burnt per second while 0 &lt; accel &lt; 1.02. With this rate, 1500 units last 25
    /// seconds of throttle.
    /// </summary>
    private float fuel_decrease = 60f;
    /// <summary>
    /// Nitro burnt per second while the nitro button is held. A full 6000 lasts about 18 seconds.
    /// </summary>
    private float nitro_decrease = 330f;
    private float max_nitro = 6000f;
    /// <summary>
    /// When fuel drops below this, Update blinks the fuel icon and shows the fuel hint once.
    /// AddFuel clears that state when fuel is back at or above the threshold.
    /// </summary>
    private float fuel_low_value = 150f;
    private float nitro;
    public JWheelType wheelDrive = JWheelType.Front;
    private bool is_low_fuel = false;
    private float low_fuel_timer = 0f;
    public float maxRPMIncrease = 500f;
    public float maxRPMDecrease = 1000f;
    /// <summary>
    /// Steer value set by the tilt buttons. It goes beyond the ±1 clamp applied to accelerometer
    /// steering.
    /// </summary>
    private float steer_input_sens = 1.5f;
    /// <summary>
    /// StartingRace sets this on the first throttle, nitro or shot. Until then FixedUpdate pins z
    /// to 0 near the origin, and Controls turns throttle into braking.
    /// </summary>
    public static bool is_started = false;
    public static Vector3 started_pos = Vector3.zero;
    private int current_checkpoint = 0;
    public float stuntman_distanse = 1.2f;
    /// <summary>
    /// Static race flags, reset in Start. is_gameover blocks input, roll stabilisation and coin
    /// gain once a run ends. is_finished is set on entering the finish trigger and switches the
    /// camera and Finish to the finish sequence.
    /// </summary>
    public static bool is_gameover = false;
    public static bool is_finished = false;
    public static bool is_finished_and_stopped = false;
    private int race_time = 0;
    private int points = 0;
    /// <summary>
    /// These three fields drive the save-fuel prompt in Controls. accel_timer sums the seconds of
    /// held throttle. is_need_check_accel is set on unfinished levels 1 and 2 and cleared when the
    /// fuel upgrade is below its top level.
    /// </summary>
    private float accel_timer;
    private bool is_already_check_accel;
    private bool is_need_check_accel;
    /// <summary>
    /// Pitch input in [-1.5, 1.5]. Controls rewrites it every frame, and FixedUpdate applies it as
    /// torque around world X.
    /// </summary>
    private float steer;
    [SerializeField]
    private SerializableSprings.SpringDirVec3 stabSpring;
    public float _y;
    public float _z;
    /// <summary>
    /// While true, LateUpdate leaves the camera to CameraShake. The water_tutorial trigger sets it
    /// and never clears it, so the camera stays where it is after that point.
    /// </summary>
    private bool isShake;
    /// <summary>
    /// Run statistics. Finish reports them to achievements, level tasks and the results window.
    /// </summary>
    private int count_all_zombie_on_level = 0;
    private int count_all_pumkpins_on_level = 0;
    private int zombies_kill = 0;
    private int total_flips = 0;
    private int birds_kill = 0;
    private int pumpkins_kill = 0;
    /// <summary>
    /// Static results of the last Fire call: hit_point is the aim point, and fire_direction is the
    /// normalised Shaft shot direction.
    /// </summary>
    public static Vector3 hit_point = Vector3.zero;
    public static Vector3 fire_direction = Vector3.zero;
    private Vector3 newPos;
    /// <summary>
    /// Chain of airborne zombie kills. A kill within 0.5 s of the previous one extends the chain
    /// and multiplies its bonus.
    /// </summary>
    private int stuntman_count = 0;
    private float stuntman_last_time = 0f;
    /// <summary>
    /// Cooldown end for the extra-style voice line, pushed 18 s ahead each time the line plays.
    /// </summary>
    private float extra_style_last_time = 0f;
    private int zombie_combo = 0;
    /// <summary>
    /// Cooldown end for the great-combo voice line, pushed 25 s ahead each time the line plays.
    /// </summary>
    private float super_combo_last_time = 0f;
    public Weapon weapon_type;
    private objDestructorTrail bullet_1;
    private objDestructorTrail bullet_2;
    private WFX_AutoDestructShuriken bullet_impact_ground;
    /// <summary>
    /// Stays true for the whole Fire coroutine, so holding the button does not start overlapping
    /// shots.
    /// </summary>
    private bool firePressed = false;
    /// <summary>
    /// TutorialShow sets this on weapon pages so that a shot may fire while time is paused. That
    /// shot also completes the tutorial task.
    /// </summary>
    private bool is_can_fire_in_tutorial = false;
    public ParticleEmitter gun_effect;
    public F3DLightningEasy electro;
    public F3DLightningEasy fire_laser;
    private Transform gun_effect_trans;
    public GameObject gun_go;
	public GameObject gun_go_2;
	public int max_ammo = 40;
    /// <summary>
    /// Backing field for GunAmmo. Write through the property so the HUD label stays in step.
    /// </summary>
    private int gun_ammo = 0;
    private bool is_gun = false;
    public GameObject nitro_go;
    public Transform nitro_propeller;
    /// <summary>
    /// Visual spin speed of the nitro propeller. Nitro sets it to 2000 and Update eases it back
    /// towards 0.
    /// </summary>
    private float nitro_propeller_speed = 0f;
    public ParticleSystem[] nitro_effects_new;
    /// <summary>
    /// Start lifetime of the first nitro particle system. Nitro uses it as the base for a ±10%
    /// flicker.
    /// </summary>
    private float nitro_effect_start_lifetime;
    /// <summary>
    /// is_nitro means the upgrade is fitted. is_nitro_effect means its particles and sound are on.
    /// is_nitro_effect_fade_off means Update is fading them out after release.
    /// </summary>
    private bool is_nitro = false;
    private bool is_nitro_effect = false;
    private bool is_nitro_effect_fade_off = false;
    /// <summary>
    /// When true, a fitted nitro part is blown off in DestroyWheels and shown again in ReviveCar.
    /// </summary>
    public bool is_nitro_destroy = true;
    private bool is_nitro_vibro_already_off = false;
    /// <summary>
    /// Earliest time the nitro vibration may replay. Nitro pushes it 9 s ahead, and releasing nitro
    /// resets it to 0.
    /// </summary>
    private float nitro_vibro_timer = 0f;
    /// <summary>
    /// Time nitro was released; Update measures the fade from it.
    /// </summary>
    private float nitro_last_time_use = 0f;
    public GameObject armor_go;
    public Transform armor_rotate;
    public Vector3 armor_rotate_axis;
    private bool is_armor = false;
    /// <summary>
    /// Transform of the crash explosion. Update keeps it at the car's position.
    /// </summary>
    private Transform instance_expl_big;
    /// <summary>
    /// Explosion pools filled by ExplosionsInit: one fast small, one fast big, two plus-small and
    /// three plus-big effects.
    /// </summary>
    private WFX_AutoDestructShuriken instance_expl_fast_small;
    private WFX_AutoDestructShuriken instance_expl_fast_big;
    private WFX_AutoDestructShuriken[] instance_expl_plus_small;
    private WFX_AutoDestructShuriken[] instance_expl_plus_big;
    /// <summary>
    /// Templates cloned by SpawnZombieParts, indexed by the ZombieTypeParts value.
    /// </summary>
    private GameObject[] zombies_parts_instances;
    /// <summary>
    /// Object shown where the car lands in tutorial water. It comes from the finish script's
    /// obj_for_activate.
    /// </summary>
    private GameObject water_splash;
    private GameObject pumpkin_crush_instance;
    private ParticleSystem instance_dust_front;
    private ParticleSystem.EmissionModule instance_dust_front_emission;
    private ParticleSystem instance_dust_back;
    private ParticleSystem.EmissionModule instance_dust_back_emission;
    public ParticleSystem smoke_new;
    public ParticleSystem.EmissionModule smoke_new_emission;
    public GameObject smoke_damage_low_hp;
    public ParticleSystem blood_particle;
    public SpriteSheetAnimation[] blood_small_instances = null;
    public SpriteSheetAnimation blood_big_instance = null;
    public GameObject[] lamps_objects;
    public Material body_material;
    public Color color_body_garage;
    public Color color_body_game;
    /// <summary>
    /// Wheel data in fixed order: 0 front right, 1 front left, 2 back right, 3 back left, and 4–5
    /// the middle pair on six-wheel cars. Ground-contact checks elsewhere read only 0 and 2.
    /// </summary>
    protected WheelData[] wheels;

    /// <summary>
    /// Set by DestroyWheels and cleared by ReviveCar. While set, it stops motor handling, steering,
    /// dust and flip detection.
    /// </summary>
    private bool is_destroyed_wheels = false;
    /// <summary>
    /// Degrees between the car's forward axis and world forward, measured in every FixedUpdate: 0
    /// is level, 180 is upside down. Flips, stabilisation and the roof-crash checks all use it.
    /// </summary>
    private float angle_forward = 0f;
    /// <summary>
    /// FlipsDetect runs this state machine. flips_temp counts completed flips until Update pays
    /// them out on landing.
    /// </summary>
    public FlipType flip_step = FlipType.None;
    public int flips_temp = 0;
    /// <summary>
    /// Finish converts (finish_time - start_time) into race_time in hundredths of a second.
    /// </summary>
    private float start_time;
    private float finish_time;
    /// <summary>
    /// Extra camera pull-back at the finish, set only by the space_rocket finish.
    /// </summary>
    private float additional_finish_max_dist = 0f;
    /// <summary>
    /// Whole-number z of the object named finish. It stays 0 without a finish, which turns off
    /// distance-based progress and results.
    /// </summary>
    private int level_length = 0;
    /// <summary>
    /// Furthest z reached before game over. It feeds the progress bar, the survival distance and
    /// the results.
    /// </summary>
    private float car_real_distance = 0f;
    /// <summary>
    /// Deadline of the slow-driving timer in SlowDetect. 0 means not yet armed; -1 means disabled
    /// after it ended the run.
    /// </summary>
    private float too_slow_time = 0f;
    private bool is_too_slow_hint_active = false;
    /// <summary>
    /// is_gameover_with_crush feeds the crash achievement. The add_force flag makes Update zero the
    /// velocity once, the next time the back wheel reports ground.
    /// </summary>
    private bool is_gameover_with_crush = false;
    private bool is_gameover_with_crush_add_force = false;
    /// <summary>
    /// Set once the results window appears. After that, melee zombie kills make no zombie sound.
    /// </summary>
    private bool is_show_results_window = false;
    private Collider finish_collider;
    /// <summary>
    /// Last trigger handled by OnTriggerEnter; a repeat entry into the same collider is ignored.
    /// </summary>
    private Collider last_trigger_collider;
    /// <summary>
    /// On survival levels the HUD shows distance instead of coins and hides the progress bar.
    /// </summary>
    private bool is_show_surv_distance = false;
    /// <summary>
    /// Transport runs (car 2 on transport levels) carry canisters, and the HUD shows their count
    /// instead of coins.
    /// </summary>
    private bool is_transport_mode = false;
    /// <summary>
    /// Time of the last path sample in ReplayRecord, kept on a fixed grid.
    /// </summary>
    private float last_time_car_path_record;
    private int start_counter_last_value;
    /// <summary>
    /// z of the last path sample; recording stops once it passes level_length.
    /// </summary>
    private float last_recorded_pos_z = 0f;
    /// <summary>
    /// Static mode flags for ghost replay and multiplayer, plus the multiplayer start time that
    /// StartingRace waits for.
    /// </summary>
    public static bool is_play_with_ghost = false;
    public static bool is_multiplayer = false;
    public static float multiplayer_start_time = 0f;
    //тряска визуальной модели
    public Transform visShakeTransform;
    /// <summary>
    /// Springs from the ReadySprings library. posStab holds x at 0, rotStab keeps the right axis
    /// along world X, and visShake drives the wobble of the visual body.
    /// </summary>
    private pr.SpringFloat posStabSpring;
    private pr.SpringDirVec3 rotStabSpring;
    private pr.SpringAngVec3 visShakeSpring;
    public SpringParams posStabParams = new SpringParams(300, 0.6f);
    public SpringParams rotStabParams = new SpringParams(300, 0.7f);
    public float maxAngZ = 15f;
    /// <summary>
    /// Torque acceleration applied while the car is rolled beyond maxAngZ and nearly facing
    /// forward.
    /// </summary>
    public float stabForce = 60f;
    public SpringParams visShakeParams = new SpringParams(100f, 0.2f);
    /// <summary>
    /// Shot-shake settings: impulse strength, random forward spread, and minimum seconds between
    /// impulses.
    /// </summary>
    public float shootShakeImpulse = 7f;
    public float shootShakeVariability = 0.5f;
    public float shootShakeDelay = 0.2f;
    public float collisionShakeCoeff = 0.5f;

    /// <summary>
    /// Time of the last visual shake; ImpulsePseudoBody uses it to rate-limit shakes.
    /// </summary>
    private float lastShootShakeT = 0f;

    /// <summary>Текущая скорость автомобиля (в км/ч).</summary>
    public float CurrentSpeed {
        get {
            // Rigidbody speed in m/s times 3.6 gives km/h, e.g. 10 m/s reads as 36. Vertical speed
            // is included, so falling also counts.
            return rig.velocity.magnitude * 3.6f;
        }
    }
    private int GunAmmo {
        get {
            return gun_ammo;
        }
        set {
            // Every write refreshes the ammo label when the HUD exists, so all ammo changes go
            // through this setter.
            gun_ammo = value;
            if (Menu.I != null) {
                Menu.I.gun_ammo_label.text = gun_ammo.ToString();
            }
        }
    }
    public Texture2D [] decals_textures = null;
    public Decal [] decals = null;
    /// <summary>
    /// Renderer materials saved by DestroyWheels, only when a revive is possible. ReviveCar puts
    /// them back.
    /// </summary>
    private Dictionary<MeshRenderer, Material[]> car_materials_for_revive = new Dictionary<MeshRenderer, Material[]>();
    /// <summary>
    /// Clones blown off during a revivable crash; ReviveCar destroys them.
    /// </summary>
    private List<GameObject> car_destroy_parts_go = new List<GameObject>();
    private bool is_revive_available = false;
    /// <summary>
    /// Time the revive window closes, set 6 s after the window opens.
    /// </summary>
    private float revive_timer = 0f;
    /// <summary>
    /// Canisters loaded on the car. InitTransportMode unparents them for a transport run, and
    /// CheckFuelCanisters counts those still within 1.8 units.
    /// </summary>
    public List<Transform> fuel_canisters = new List<Transform>();
    /// <summary>
    /// Cached at Start on halloween levels for PumpkinsMagnet.
    /// </summary>
    private Transform[] pumpkins_trans = null;
    private GameObject magnet_effect_instance;
    private Transform magnet_effect_trans;
    private ParticleSystem.EmissionModule magnet_effect_emission;
    /// <summary>
    /// Magnet emission stays on until this time.
    /// </summary>
    private float magnet_timer = 0f;
    public float magnet_delta_y;
    public float magnet_delta_z;
    public float magnet_delta_dist;
    public float projector_FOV = 40f;
    public float projector_aspect = 1.9f;
    public Transform damage_label_pivot;
    [HideInInspector]
    public float distance = 10.0f;
    /// <summary>
    /// Finish camera z lead beyond level_length, raised to 17 in build index 10.
    /// </summary>
    private float additional_lenght_z = 11;
    public GameObject[] colliders_normal;
    public GameObject[] colliders_transport;
    public GameObject slogger_door_open;
    public GameObject slogger_door_close;
    /// <summary>
    /// VibroExplosion schedules explosion vibration this many seconds later; Update starts it once
    /// when next_vibro_time passes.
    /// </summary>
    private float vibro_delay = 0.15f;
    private float next_vibro_time = 0f;
    private bool is_vibro_started = false;
    /// <summary>
    /// Last time a wheel came closer than 0.25 to its ground hit. HandleMotor records it at most
    /// every 0.5 s.
    /// </summary>
    public float last_time_suspension = 0f;
    /// <summary>
    /// Fuel range chosen by the fuel upgrade level. max_fuel is also the full mark of the fuel bar.
    /// </summary>
    public float min_fuel;
    public float max_fuel;
    //цены за действия
    private int cost_bird = 50;
    /// <summary>
    /// Points per bird, per flip landing, and the base zombie bonus that the KillZombie cost table
    /// multiplies.
    /// </summary>
    private int cost_flip = 30;
    private int cost_zombie_bonus = 5;
    /// <summary>
    /// Speed in km/h above which a melee zombie kill earns the splatter bonus. The bonus repeats at
    /// most every 8 s.
    /// </summary>
    public int splatter_bonus_speed;
    public float splatter_bonus_last_time = 0;
    /// <summary>
    /// When non-zero, replaces suspensionDistance in the garage and lowers the car by the
    /// difference.
    /// </summary>
    public float suspensionDistanceGarage = 0;
    /// <summary>
    /// Static count of canisters still on the car. It is recounted each frame in transport runs and
    /// read by Finish and the HUD.
    /// </summary>
    public static int fuel_canister_count = fuel_canister_count_max;
    /// <summary>
    /// Camera distance range. LateUpdate clamps the speed-based distance into it.
    /// </summary>
    public static float min_dist = 5.0f;
    public static float max_dist = 10.5f;
    public static float camera_z_pos = 0.0f;
    private Camera camera_main = null;
    public Transform camtrans = null;
    private Transform wheelFR = null;
    private Transform wheelFL = null;
    private Transform wheelBR = null;
    private Transform wheelBL = null;
    private Transform wheelBR2 = null;
    private Transform wheelBL2 = null;
    public GameObject [] wheel_low;
    public GameObject [] wheel_middle;
    public GameObject [] wheel_top;
    public Transform mytrans = null;
    /// <summary>Физика машинки.</summary>
    public Rigidbody rig = null;
    public AudioSource myaudio = null;
	/// <summary>
	/// Static reference to the playing car, set in Awake.
	/// </summary>
	public static CarController I = null;
	/// <summary>
	/// Stores wheelcollider and transform data.
	/// </summary>
	public class WheelData {
        /// <summary>
        /// The specified Transform to rotate.
        /// </summary>
        public Transform transform;
        /// <summary>
        /// go is the created collider object, col its WheelCollider, col_transform its transform
        /// and startPos its local start position. HandleMotor refreshes floorcontact and need_dust
        /// on every physics step.
        /// </summary>
        public GameObject go;
        public WheelCollider col;
        public Transform col_transform;
        public Vector3 startPos;
        public float rotation;
        public JWheelType wheeltype;
        public bool floorcontact;
        public bool need_dust = false;
	}
    private WheelData SetWheelParams(Transform wheel, JWheelType wheeltype) {
        // A missing wheel transform throws, which stops the rest of WheelsInit.
        if (wheel == null) {
            throw new Exception("wheel not connected to script!");
        } else {
            WheelData wd = new WheelData();
            // Layer 10 marks wheel visuals and colliders; DestroyWheels skips renderers on it when
            // it swaps in the crashed material.
            wheel.gameObject.layer = 10;
            GameObject wcobj = new GameObject("WheelCollider" + wheel.name);
            wcobj.layer = 10;
            wcobj.transform.SetParent(mytrans);
            // The collider object sits half the suspension travel above the visual wheel, along
            // the car's up axis.
            wcobj.transform.position = wheel.position + mytrans.up * suspensionDistance / 2;
            WheelCollider wc = (WheelCollider)wcobj.AddComponent(typeof(WheelCollider));
            wc.motorTorque = 0.00001f;

            wd.transform = wheel;
            wd.go = wcobj;
            wd.col = wc;
            wd.col_transform = wc.transform;
            // Local start position. HandleMotor keeps the visual wheel at or below this height.
            wd.startPos = wcobj.transform.localPosition;
            wd.wheeltype = wheeltype;
            // WheelFrictionCurve is a struct, so the copy is edited and then assigned back.
            WheelFrictionCurve forwardFrictionCurve = wc.forwardFriction;
            forwardFrictionCurve.stiffness = stiffness;
            wc.forwardFriction = forwardFrictionCurve;
            return wd;
        }
    }
    private void Awake() {
        // Build index 1 sets the garage flag that changes Start, Update, WheelsInit and the
        // camera.
        Menu.is_garage = SceneManager.GetActiveScene().buildIndex == 1;
        // A car destroyed with the previous scene compares equal to null under Unity's overloaded
        // ==, so a reloaded race takes over I. A second car in a race scene becomes a ghost only
        // during ghost or multiplayer play.
        if (CarController.I != null && !Menu.is_garage) {
            if (is_play_with_ghost || is_multiplayer) {
				ActivateGhost();
            }
		} else {
			CarController.I = this;
            mytrans = transform;
            rig = GetComponent<Rigidbody>();
            myaudio = GetComponent<AudioSource>();
            MoveBackground.SetTargetTransform(mytrans);
            // Springs are created here, before any FixedUpdate reads them.
            posStabSpring = new pr.SpringFloat();
            posStabSpring.SetParams(posStabParams);
            rotStabSpring = new pr.SpringDirVec3();
            rotStabSpring.SetParams(rotStabParams);
            visShakeSpring = new pr.SpringAngVec3();
            visShakeSpring.SetParams(visShakeParams);
            visShakeSpring.radianOutput = false;
            // Turns the degree limits into cosines so they can be compared with dot products
            // directly. With 15° the limit becomes about 0.966, so stabilisation starts once the
            // dot of the car's right axis with world right falls below it.
            maxAngZ = Mathf.Cos(maxAngZ * Mathf.Deg2Rad);
            maxShootAng = Mathf.Cos(maxShootAng * Mathf.Deg2Rad);
        }
	}
    private ParticleSystem InstanceDust(Transform wheel_target, bool is_front) {
        // A failure such as a missing prefab or wheel is logged and returns null; callers then
        // create no dust emission.
        try {
            GameObject dust_instance = Instantiate(Main.I.wheels_dust);
            Transform trans_dust = dust_instance.transform;
            // Places the emitter half a wheel radius along x. It sits below the wheel centre by
            // one radius for the front and by two thirds of a radius for the back.
            trans_dust.position = new Vector3(wheel_target.position.x + wheelRadius / 2, wheel_target.position.y - wheelRadius / (is_front ? 1f : 1.5f), wheel_target.position.z + 0.1f);
            dust_instance.transform.SetParent(mytrans);
            ParticleSystem dust = dust_instance.GetComponent<ParticleSystem>();
            if (Main.current_level != null && Main.I != null) {
                LvlSetting _dust = LvlSetting.LVL_DESERT;
                // Random levels take their setting from the level; others use the fixed setting.
                if (!Main.current_level.is_random_lvl) {
                    _dust = Main.current_level.lvl_setting;
                } else {
                    _dust = (LvlSetting)Main.current_level.GetRandomSetting();
                }
                // Settings without a case keep the prefab's colour.
                switch (_dust) {
                case LvlSetting.LVL_DESERT:
                case LvlSetting.LVL_FOREST:
                    dust.startColor = Main.I.color_desert_and_forest;
                    break;
                case LvlSetting.LVL_CITY:
                    dust.startColor = Main.I.color_city;
                    break;
                case LvlSetting.LVL_WINTER:
                    dust.startColor = Main.I.color_winter;
                    break;
                }
            }
            return dust;
        } catch {
            Main.DebugLogError("Dust is crashed");
            return null;
        }
    }
    private void Start() {
        // Static race state survives scene reloads, so every race resets it here.
        accel = -1f;
        points = 0;
        start_time = 0f;
        is_started = false;
        started_pos = Vector3.zero;
        is_gameover = false;
        is_gameover_with_crush = false;
        is_finished = false;
        is_finished_and_stopped = false;
        Menu.is_already_use_rewarded = false;
        Menu.timer_show_tutorial = 0;
        Menu.last_time_show_tutorial = 0;
        Menu.last_completed_tutorial_index = -1;
        Menu.auto_tutorial_index = Menu.last_completed_tutorial_index;

        stabSpring.dampingRatio = 0.8f;

        if (smoke_new != null) {
            smoke_new_emission = smoke_new.emission;
        }
        if (smoke_damage_low_hp != null) {
            smoke_damage_low_hp.SetActive(false);
        }
        // A scene started directly in the editor instantiates _MainData from Resources and adds an
        // audio listener to the car.
        if (Application.isEditor && Main.I == null) {
            Instantiate(Resources.Load("_MainData"));
            gameObject.AddComponent<AudioListener>();
        }
        // Without that object the car destroys itself.
        if (Main.I == null) {
            Main.DebugLogError("Не удалось найти главный скрипт!");
            Destroy(gameObject);
        }
        // The projector is placed by UpdateProjector and follows the car from Update on.
        if (Main.GraphicsQuality != GFX.LITE){
            try {
                GameObject instance_projector = Instantiate(Main.I.projector);
                Main.instance_projector = instance_projector.transform;
                UpdateProjector();
                Projector proj = instance_projector.GetComponent<Projector>();
                if (proj != null) {
                    proj.fieldOfView = projector_FOV;
                    proj.aspectRatio = projector_aspect;
                    proj.enabled = true;
                }
            } catch {
                Main.DebugLogError("projector failed.");
            }
        }
        RaycastHit hit;
        // Snaps the car to layer-15 ground within 2 units below. If the hit lies below y = -0.29,
        // the car moves down by the gap: a hit at -0.5 lowers it by 0.21. Higher ground leaves the
        // height alone.
        if (Physics.Raycast(mytrans.position, -mytrans.up, out hit, 2f, (1 << 15))) {
            float normalize_y = -0.29f;
            Vector3 new_pos_get_ground_2 = mytrans.position;
            float delta_berg_y = hit.point.y < normalize_y ? hit.point.y - normalize_y : 0f;
            new_pos_get_ground_2.y += delta_berg_y;
            mytrans.position = new_pos_get_ground_2;
            // eulerAngles.x lies in [0,360), so small backward tilts read near 360 and also pass
            // the 1° check.
            Quaternion quat = Quaternion.FromToRotation(mytrans.up, hit.normal);
            if (quat.eulerAngles.x > 1f) {
                mytrans.rotation = quat;
            }
        }
        camera_main = Camera.main;
        if (camera_main != null) {
            // In the garage camtrans stays as set in the inspector.
            if (!Menu.is_garage){
                camtrans = camera_main.transform;
            }
            Colorful.VintageFast _vintage = camera_main.GetComponent<Colorful.VintageFast>();
            if (_vintage != null) {
                _vintage.enabled = Main.GraphicsQuality == GFX.ULTRA;
            }
        }
        // Car 2 on transport levels switches to transport mode and starts with a full set of
        // canisters.
        if (Main.current_car_id == 2 && Main.current_level != null) {
            if (Main.current_level.is_transport) {
                is_transport_mode = true;
                fuel_canister_count = fuel_canister_count_max;
            }
        }
        if (!Menu.is_garage) {
            if (Fuel.I != null) {
                Fuel.I.enabled = false; //отключаем счётчик топлива
            }
            // CarDamage(0) runs after start_health is copied.
            start_health = health;
            CarDamage(0);
            // Zero means no bonus speed was set, so the splatter bonus then needs more than
            // max_speed.
            if (splatter_bonus_speed == 0) {
                splatter_bonus_speed = max_speed;
            }
            // Попытка расчитать, что мы после добавления нового участка и не будем писать старые попытки
            if (mytrans.position.z > 5) {
                // is_record_path is declared further down with ReplayRecord. Clearing it here
                // stops Finish from saving a ghost for this run.
                is_record_path = false;
            }
            // Drops any path left from an earlier race before ReplayRecord adds samples.
            SplineController.path_recording.Clear();
            if (Menu.I != null && Main.current_level != null) {
                Menu.I.coins_label_gameplay.tm.text = "0";
                Menu.I.fuel_icon.material = Main.I.gameplay_gui_default;
                is_show_surv_distance = Main.current_level.is_survive;
                //выравниваем арроу плашки
                Menu.I.car_progress_block.SetActive(!is_show_surv_distance);
                // The header icons follow the mode: the cup for a standard race, the wheel for
                // survival, the canister for transport.
                Menu.I.header_cup_icon.SetActive(!is_show_surv_distance && !is_transport_mode);
                Menu.I.header_wheel_icon.SetActive(is_show_surv_distance);
                Menu.I.header_canister_icon.SetActive(is_transport_mode);
                CheckTiltControls();
                // The save-fuel check is armed only on levels 1 and 2 before they have any points.
                if ((Main.current_level.id == 1 || Main.current_level.id == 2) && Main.current_level.current_points == 0) {
                    is_need_check_accel = true;
                }
                if (!Application.isEditor && TouchSense.is_vibro_enabled) {
                    TouchSense _touchSense = TouchSense.instance;
                }
            }
            // Lamps are removed in every race; in the garage they go only on LITE graphics.
            foreach (GameObject _lamp in lamps_objects) {
                Destroy(_lamp);
            }
            // Reads the base lifetime once, before Nitro starts changing it.
            if (nitro_effects_new != null && nitro_effects_new.Length > 0) {
                nitro_effect_start_lifetime = nitro_effects_new[0].startLifetime;
            }
            if (body_material != null) {
                body_material.color = color_body_game;
            }
            BloodInit();
            ExplosionsInit();
            ZombiePartsInit();
            Scene scene = SceneManager.GetActiveScene();
            if (scene.name.Contains("halloween")) {
                PumpkinCrushInit();
            }
            if (!Main.isSound) {
                myaudio.Pause();
            } else if (!myaudio.isPlaying) {
                myaudio.Play();
            }
            // level_length truncates the finish z, e.g. 812.7 gives 812; without a finish it stays
            // 0.
            GameObject _finish = GameObject.Find("finish");
            if (_finish) {
                finish_collider = _finish.GetComponent<Collider>();
                level_length = (int)_finish.transform.position.z;
            }
            //уничтожаем задник.
            if (Main.GraphicsQuality == GFX.LITE && camera_main != null) {
                if (Main.current_level != null && !Main.current_level.is_random_lvl) {
                    if (Main.current_level.lvl_setting == LvlSetting.LVL_FOREST || Main.current_level.lvl_setting == LvlSetting.LVL_WINTER) {
                        foreach (Transform child_cam in camera_main.transform) {
                            Destroy(child_cam.gameObject);
                        }
                    }
                }
            }
            // Counts for the results window come from the level's kill tasks, or from the endless
            // level's total.
            if (Main.current_level != null) {
                if (!Main.current_level.is_random_lvl) {
                    if (Main.current_level.tasks.Length > 0) {
                        for (int i = 0; i < Main.current_level.tasks.Length; i++) {
                            if (Main.current_level.tasks[i].type == TaskType.ZombiesKill) {
                                count_all_zombie_on_level = Main.current_level.tasks[i].count;
                            } else if (Main.current_level.tasks[i].type == TaskType.PumpkinsKill) {
                                count_all_pumkpins_on_level = Main.current_level.tasks[i].count;
                            }
                        }
                    }
                } else {
                    count_all_zombie_on_level = EndlessLevel.count_all_zombies;
                }
                //Магнит тыквы
                if (Main.current_level.is_halloween && Main.I != null) {
                    if (Menu.is_magnet_pumpkins) {
                        magnet_effect_instance = (GameObject)Instantiate(Main.I.magnet_effect, mytrans);
                        magnet_effect_trans = magnet_effect_instance.transform;
                        magnet_effect_trans.localPosition = new Vector3(0f, magnet_delta_y, magnet_delta_z);
                        magnet_effect_emission = magnet_effect_instance.GetComponent<ParticleSystem>().emission;
                    }
                    GameObject[] _pumpkins = GameObject.FindGameObjectsWithTag("pumpkin");
                    pumpkins_trans = new Transform[_pumpkins.Length];
                    for (int i = 0; i < _pumpkins.Length; i++) {
                        pumpkins_trans[i] = _pumpkins[i].transform;
                    }
                }
            }
            if (Menu.I != null) {
                // All help arrows start hidden.
                foreach (HelpItem i in Menu.I.help_items) {
                    if (i.arrow_go != null) {
                        i.arrow_go.SetActive(false);
                    }
                }
                if (Menu.is_show_intro_2 && Main.current_car_id == 0 && Main.current_level != null) {
					if (Main.current_level.id == 1 && Main.current_level.GetDistance () == 0 ) {
						Menu.I.w_intro_2.Show (false);
					}      
                }
                if (Menu.I != null) {
                    // On level 0, help page 0 opens when no tutorial page has been completed yet.
                    if (Menu.last_completed_tutorial_index < Menu.I.help_items.Length) {
                        if (Menu.last_completed_tutorial_index < 0) {
                            if (Main.current_level != null && Main.current_level.id == 0) {
                                Menu.I.ShowHelp(0, true);
                            }
                        }
                    }
                }
            }
        } else {
            // The garage uses the garage body colour; lamps are removed only on LITE graphics.
            if (body_material != null) {
                body_material.color = color_body_garage;    
            }
            if (Main.GraphicsQuality == GFX.LITE) {
                foreach (GameObject _lamp in lamps_objects) {
                    Destroy(_lamp);
                }
            }
        }
        // Also runs in the garage, so upgrades and wheels show there too.
        CheckItemsUpgrades();
        // += assigns a fixed centre, offset from the one the rigidbody had computed at this point.
        rig.centerOfMass += shiftCentre;
        // Caps angular speed at 3 rad/s, which also limits how fast steering torque can pitch the
        // car.
        rig.maxAngularVelocity = 3f; //Unity default 7
    }
    public void SetDecal(int id, bool isSaveToPlayerPrefs) {
        // Ids at or beyond the texture count are ignored, and id -1 hides all decals. Outside the
        // garage only the first decal object is shown; the others get the texture but stay hidden.
        if (id < decals_textures.Length && decals.Length > 0) {
            if (id >= 0) {
                for (int i = 0; i < decals.Length; i++) {
                    decals[i].materialnew.mainTexture = decals_textures[id];
                    decals[i].gameObject.SetActive(i == 0 || Menu.is_garage? true : false);
                }
            } else if (id == -1){
                for (int i = 0; i < decals.Length; i++) {
                    decals[i].gameObject.SetActive(false);     
                }
            }
            // Saving also refreshes the shop so it shows the new decal.
            if (isSaveToPlayerPrefs) {
                Car.SaveDecal(id);
                if (Menu.I != null) {
                    Menu.I.RefreshShopItems();
                }
            }
        }
    }
    private void CheckItemsUpgrades() {
        // Without shop data, editor runs get every upgrade at its top level; builds keep the
        // inspector values.
        if (Menu.I == null || Menu.I.shop_items.Length == 0) {
            Main.DebugLogError("Улучшение не инициализированы");
            if (Application.isEditor) {
                fuel = max_fuel;
                stiffness = 1.7f;
                torque *= 1.05f;
                nitro = max_nitro;
                is_nitro = true;
                GunAmmo = 45;
                is_gun = true;
                //локальная инициализация пулек
                WeaponBulletInit();
                is_armor = true;
                WheelsInit(2);
            }
        } else {
            int curr_decal = Car.GetCurrentDecal();
            // -1.83 + 0.65 - 0.1 gives -1.28. Each HUD block is stacked below this base in steps
            // of 0.65.
            float delta_buy_y = 0.65f;
            float max_persistent_y_pos = -1.83f;
            max_persistent_y_pos += delta_buy_y - 0.1f;
            foreach (ShopItem item in Menu.I.shop_items) {
                string buy_button_name = item.buy_button.name;
                // Level from the shop; car 9 gets the top level of every non-decal item.
                int current_lvl = item.CurrentLvl(-1);
                if (!item.is_decal && Main.current_car_id == 9) {
                    current_lvl = item.MaxLvl();
                }
                //Если установлен декал, то устанавливаем его
                if (item.is_decal) {
                    // The saved decal is applied when its item is owned (level 1), or when it is
                    // the 'no decal' item -1.
                    if (curr_decal == item.decal_id) {
                        if (current_lvl == 1 || item.decal_id == -1) {
                            SetDecal(item.decal_id, false);
                        }
                    }
                }
                switch (buy_button_name) {
                    case "fuel":
                        if (Main.current_level != null) {
                            // Driving a car other than the level's own (car id = level id - 1) on
                            // a ghost-playable level cuts max_fuel to 80% or 90%. It also turns
                            // off path recording, so the run is not saved as a ghost.
                            if (Main.current_car_id != Main.current_level.id-1 && Main.current_level.is_playable_with_ghost) {
                                if (Main.current_car_id == 4 || Main.current_car_id == 5 || Main.current_car_id == 1 || Main.current_car_id == 2 || Main.current_car_id == 0) {
                                    max_fuel = max_fuel * 0.8f;
                                } else {
                                    max_fuel = max_fuel * 0.9f;
                                }
                                is_record_path = false;
                            }
                        }
                        // Each level gives 21% and the top level gives 100%. For example, level 2
                        // of 5 gives Lerp(min_fuel, max_fuel, 0.42).
                        float percent_fuel = 21 * current_lvl;
                        if (current_lvl == item.MaxLvl()) {
                            percent_fuel = 100;
                        }
                        fuel = Mathf.Lerp(min_fuel, max_fuel, percent_fuel / 100);
                        // Below the top fuel level the run is not recorded as a ghost, and the
                        // save-fuel check is off.
                        if (current_lvl < item.MaxLvl()) {
                            is_record_path = false;
                            is_need_check_accel = false;
                        }
                        // The fuel block takes the first slot, at -1.28 - 0.65 = -1.93.
                        Menu.I.hp_block.gameObject.SetActive(false);
                        Vector3 fuel_block_pos = Menu.I.fuel_block.localPosition;
                        fuel_block_pos.y = max_persistent_y_pos - delta_buy_y;
                        Menu.I.fuel_block.localPosition = fuel_block_pos;
                        break;
                    case "gun":
                        if (gun_go != null) {
                            // The gun is shown at any level above 0. Shots are set up only outside
                            // the garage.
                            is_gun = current_lvl > 0 ? true : false;
                            gun_go.SetActive(is_gun);
                            if (gun_go_2 != null) {
                                gun_go_2.SetActive(is_gun);
                            }
                            if (is_gun && !Menu.is_garage) {
                                //локальная инициализация пулек
                                WeaponBulletInit();
                                if (damage_label_pivot != null) {
                                    if (Main.current_car_id == 2 || Main.current_car_id == 5) { // У машин с пушками на крыше поднимаем счётчик урона по оси y
                                        damage_label_pivot.position += (Vector3.up * 0.25f);
                                    } 
                                }
                            }
                            // Lerp clamps t to [0,1]. Level 0 gives 10 rounds; with max_ammo 40,
                            // level 1 gives 20 and level 3 gives 40.
                            GunAmmo = (int)Mathf.Lerp(10f, max_ammo, current_lvl / 3f);
                            if (Menu.I != null) {
                                //active butt_fire
                                Menu.I.butt_fire.trans.gameObject.SetActive(is_gun);
                                Menu.I.ammo_icon_go.SetActive(is_gun);
                                // The ammo icon moves one slot lower when the nitro block is
                                // shown: -2.65 without nitro, -3.30 with it.
                                bool is_nit = false;
                                foreach (ShopItem i in Menu.I.shop_items) {
                                    if (i.buy_button.name == "nit") {
                                        int nit_lvl = i.CurrentLvl(-1);
                                        if (Main.current_car_id == 9) {
                                            nit_lvl = i.MaxLvl();
                                        }
                                        if (nit_lvl > 0 && !is_transport_mode) {
                                            is_nit = true;
                                        }
                                    }
                                }
                                Vector3 ammo_icon_pos  = Menu.I.ammo_icon_go.transform.localPosition;
                                ammo_icon_pos.y = is_nit ? max_persistent_y_pos - 0.07f - delta_buy_y * 3f : max_persistent_y_pos - 0.07f - delta_buy_y * 2f;
                                Menu.I.ammo_icon_go.transform.localPosition = ammo_icon_pos;
                            }
                        }
                        break;
                    case "nit":
                        if (nitro_go != null) {
                            if (nitro_effects_new.Length != 0 || nitro_propeller != null) {
                                if (Main.current_level != null) {
                                    if (Main.current_level.is_playable_with_ghost) {
                                        if (Main.current_car_id == 1 && Main.current_level.id != 2) {
                                            nitro_power--;
                                        } else if (Main.current_car_id == 2 && Main.current_level.id != 3) {
                                            nitro_power--;
                                        }
                                    }
                                }
                                // Transport runs never get nitro, whatever the level.
                                is_nitro = current_lvl > 0 && !is_transport_mode ? true : false;
                                nitro_go.SetActive(is_nitro);
                                // Nitro scales with level over max level, e.g. level 1 of 3 gives
                                // 2000 of 6000.
                                nitro = Mathf.Lerp(0f, max_nitro, (float)current_lvl / (float)item.MaxLvl());
                                if (Menu.I && !Menu.is_garage) {
                                    foreach (GameObject _nitro_panel in Menu.I.nitro_panels_go) {
                                        _nitro_panel.SetActive(is_nitro);
                                    }
                                    Menu.I.butt_nitro.trans.gameObject.SetActive(is_nitro);
                                }
                                // On seven-wheel cars, fitting nitro hides the seventh wheel
                                // object in every tier.
                                if (is_nitro && wheel_low.Length == 7) {
                                    wheel_low[6].SetActive(false);
                                    wheel_middle[6].SetActive(false);
                                    wheel_top[6].SetActive(false);
                                }
                                Vector3 nitro_scale_pos = Menu.I.nitro_block.localPosition;
                                // The nitro block takes the second slot: -1.28 - 1.3 - 0.01 =
                                // -2.59.
                                nitro_scale_pos.y = max_persistent_y_pos - delta_buy_y * 2 - 0.01f;
                                Menu.I.nitro_block.localPosition = nitro_scale_pos;
                            }
                        }
                        break;
                    case "arm":
                        if (armor_go != null) {
                            is_armor = current_lvl > 0 ? true : false;
                            armor_go.SetActive(is_armor);
                        }
                        break;
                    case "wh":
                        // All three tier arrays must be non-empty and the same length, because
                        // WheelsInit indexes them in step.
                        if (wheel_low.Length > 0 && wheel_low.Length == wheel_middle.Length && wheel_middle.Length == wheel_top.Length) {
                            WheelsInit(current_lvl);
                        } else {
                            Main.DebugLogError("Wheels error 1.");
                        }
                        break;
                }
            }
        }
        // Dust is created after WheelsInit has assigned wheelFR and wheelBR.
        if (Main.GraphicsQuality != GFX.LITE) {
            instance_dust_front = InstanceDust(wheelFR, true);
            instance_dust_back = InstanceDust(wheelBR, false);
            if (instance_dust_front != null) {
                instance_dust_front_emission = instance_dust_front.emission;
            }
            if (instance_dust_back != null) {
                instance_dust_back_emission = instance_dust_back.emission;
            }
        }
        // Runs after upgrades so that is_transport_mode, set in Start, decides which colliders and
        // canisters stay.
        InitTransportMode();
        Main.DebugLog("Car stats. Fuel = " + fuel + ", stiffness = " + stiffness + ", torque = " + torque);
    }
    private void WheelsInit(int current_lvl) {
        // Level 0 keeps the low wheels and base stats. Levels 1 and 2 raise torque and stiffness,
        // and SetWheelParams copies the stiffness into the colliders further down.
        GameObject[] _wheel = wheel_low;
        if (current_lvl == 1) {
            torque *= 1.025f;
            stiffness = 1.2f;
            _wheel = wheel_middle;
        } else if (current_lvl == 2) {
            stiffness = 1.7f;
            torque *= 1.05f;
            _wheel = wheel_top;
        }
        wheelFR = _wheel[0].transform;
        wheelFL = _wheel[1].transform;
        wheelBR = _wheel[2].transform;
        wheelBL = _wheel[3].transform;
        // Cars with seven wheel objects use the fifth and sixth as a middle pair.
        if (wheel_low.Length == 7) {
            wheelBR2 = _wheel[4].transform;
            wheelBL2 = _wheel[5].transform;
        }
        // Every tier is hidden and only the chosen tier is shown again, so only one set stays
        // visible.
        for (int i = 0; i < _wheel.Length; i++) {
            wheel_low[i].SetActive(false);
            wheel_middle[i].SetActive(false);
            wheel_top[i].SetActive(false);
            // вкл/откл шину прицепа для машинок 3, 5, 6
            if (_wheel.Length == 7 && i == 6 && is_nitro) {
                _wheel[i].SetActive(false);
            } else {
                _wheel[i].SetActive(true);
            }
            //отключаем задние колёса для транспортной модели ЯМЗ
            if (i == 4 && Main.current_car_id == 2 && Main.current_level != null && Main.current_level.is_transport) {
                wheel_low[i].SetActive(false);
                wheel_middle[i].SetActive(false);
                wheel_top[i].SetActive(false);
            }
        }
        // A fifth object is not a driven wheel, and a seventh is only decoration, so the counts
        // drop to 4 and 6.
        if (wheel_low.Length >= 4) {
            wheels_count = wheel_low.Length;
            if (wheels_count == 5) {
                wheels_count = 4;
            }
            if (wheels_count == 7) {
                wheels_count = 6;
            }
            wheels = new WheelData[wheels_count];
            wheels[0] = SetWheelParams(wheelFR, JWheelType.Front);
            wheels[1] = SetWheelParams(wheelFL, JWheelType.Front);
            wheels[2] = SetWheelParams(wheelBR, JWheelType.Back);
            wheels[3] = SetWheelParams(wheelBL, JWheelType.Back);
            if (wheels_count == 6) {
                wheels[4] = SetWheelParams(wheelBR2, JWheelType.Middle);
                wheels[5] = SetWheelParams(wheelBL2, JWheelType.Middle);
            }
            // В гараже подменяем длину подвески на гаражную
            if (Menu.is_garage && suspensionDistanceGarage != 0) {
                //опускаем машину на разницу длин подвески
                Vector3 new_pos = mytrans.position;
                // Lowers the car by the difference in travel, e.g. 0.2 against 0.1 lowers it by
                // 0.1.
                new_pos.y -= suspensionDistance - suspensionDistanceGarage;
                mytrans.position = new_pos;
                suspensionDistance = suspensionDistanceGarage;
            }
            // The suspension spring is a struct copy too, written back after editing.
            foreach (WheelData wheel in wheels) {
                WheelCollider wc = wheel.col;
                wc.suspensionDistance = suspensionDistance;
                JointSpring _jointsprings = wc.suspensionSpring;
                _jointsprings.spring = springs;
                _jointsprings.damper = dampers;
                wc.suspensionSpring = _jointsprings;
                wc.radius = wheelRadius;
                wc.mass = wheelWeight;
            }
            //выравнивание колёс в гараже
            if (Menu.is_garage) {
                UpdateSuspensionGarage();
            }
        } else {
            Main.DebugLogError("Wheels error 2");
        }
    }
	/// <summary>
    /// Проверка инициализации кнопок управления наклоном машины слева-справа.
    /// </summary>
	public void CheckTiltControls() {
        // Tilt buttons show only in button-tilt mode. The fire button's margin and collider then
        // change, with the collider height dropping from 0.2 to 0.15.
        if (Menu.I != null) {
            Menu.I.butt_tilt_left.trans.gameObject.SetActive(Main.isTiltWithButtons);
            Menu.I.butt_tilt_right.trans.gameObject.SetActive(Main.isTiltWithButtons);
            ScreenPoser _sc = Menu.I.butt_fire.trans.GetComponent<ScreenPoser>();
            BoxCollider _box = Menu.I.butt_fire.col as BoxCollider;
            if (_sc != null && _box != null) {
                if (Main.isTiltWithButtons) {
                    _sc.margin_top = -3f;
                    _box.center = new Vector3(0.01f, 0.025f, 0f);
                    _box.size = new Vector3(0.23f, 0.15f, 0.1f);
                } else {
                    _sc.margin_top = -1.3f;
                    _box.center = new Vector3(0.01f, 0f, 0f);
                    _box.size = new Vector3(0.23f, 0.2f, 0.1f);
                }
                _sc.updatePosition();
            }
        }
	}
    private float GetRand() {
        // Uniform value in [-1, 1].
        return UnityEngine.Random.value * 2f - 1f;
    }
	private void FixedUpdate() {
        if (!Menu.is_garage) {
            // Angle from world forward, measured before the flip and roll checks in this step and
            // in Update.
            angle_forward = Vector3.Angle(Vector3.forward, mytrans.forward);
            if (!is_started) {
				// Before the start, cars placed below z 5 are held at z 0; cars starting further
				// on are left alone.
				if (mytrans.position.z < 5) {
					Vector3 newPosStart = mytrans.position;
					newPosStart.z = 0;
					mytrans.position = newPosStart;	
				}
            }
            if (!is_gameover) {
                // maxAngZ is a cosine here, so this condition holds once the right axis leaves
                // world X by more than the inspector angle.
                if (Vector3.Dot(mytrans.right, Vector3.right) < maxAngZ) {
                    // Near forward, torque along right × world right rolls the car back level.
                    // Beyond 40° only the roll part of angular velocity is removed.
                    if (angle_forward < 40f) {
                        rig.AddTorque(Vector3.Cross(mytrans.right, Vector3.right) * stabForce, ForceMode.Acceleration);
                    } else {
                        rig.angularVelocity -= Vector3.Dot(rig.angularVelocity, mytrans.forward) * mytrans.forward;
                    }
                }
            }
            if (!is_destroyed_wheels) {
                // Full pitch control in the air, a third while wheels 0 and 2 both touch.
                float steerValue = !(wheels[0].floorcontact && wheels[2].floorcontact) ? steer * steer_sens : steer * steer_sens / 3f;
                // VelocityChange adds the torque to angular velocity on every physics step,
                // ignoring mass.
                rig.AddTorque(Vector3.right * steerValue, ForceMode.VelocityChange);
            }
            // Above 1 means nitro or a scripted finish push. It adds 0.75 × nitro_power, 5.25 m/s²
            // with the default 7.
            if (accel > 1f) {
                rig.AddForce(mytrans.forward * nitro_power * 0.75f, ForceMode.Acceleration);
            }
		}
		// HandleMotor also runs in the garage, which keeps the visual wheels on their colliders.
		HandleMotor(accel);
		// A spring target of 0 pulls world x back to the track line; its output is this step's x
		// offset.
		posStabSpring.desValue = 0f;
        rig.MovePosition(rig.position + new Vector3(posStabSpring.Update(rig.position.x), 0f, 0f));
		// The sign keeps the target on whichever side the right axis points now, so a car facing
		// backwards is held that way.
		float right_sign = Mathf.Sign(Vector3.Dot(mytrans.right, Vector3.right));
		rotStabSpring.desValue = Vector3.right * right_sign;
		rotStabSpring.currentVel = rig.angularVelocity;
		// Only the yaw part of the spring's output is applied, damping any turn away from the
		// track line.
		rig.AddTorque(new Vector3(0f, rotStabSpring.Update(mytrans.right).y, 0f), ForceMode.VelocityChange);
		if (visShakeTransform != null) {
			visShakeSpring.desValue = Vector3.zero;
			// The visual body eases its local angles back to zero after shake impulses.
			visShakeTransform.localEulerAngles += visShakeSpring.Update(visShakeTransform.localEulerAngles);
		}
	}
	private float DirsAngle(Vector3 dir0, Vector3 dir1, Vector3 aroundAxis) {
		// Assumes unit vectors. Acos gives 0..180, and the side of the cross product against
		// aroundAxis sets the sign.
		float ang = Mathf.Acos(Vector3.Dot(dir0, dir1)) * (Vector3.Dot(aroundAxis, Vector3.Cross(dir0, dir1)) > 0 ? -1 : 1) * Mathf.Rad2Deg;
		// Maps the result to [0,360), e.g. -30 becomes 330.
		return Mathf.Repeat(ang + 360f, 360f);
	}
	bool is_record_path = true;
	private void ReplayRecord() {
        float current_recording_time = Time.time - last_time_car_path_record;
        // Takes SplineController.smooth samples per second while the race runs and the last sample
        // is before the finish.
        if (is_started && last_recorded_pos_z <= level_length && is_record_path && current_recording_time >= 1f / SplineController.smooth) {
			// Keeps samples on a grid. With smooth 10, an elapsed 0.13 s sets the last time to now
			// - 0.03, so the next sample follows 0.1 s after the missed slot. Gaps of 0.5 s or
			// more restart from now.
			last_time_car_path_record = Time.time - ((current_recording_time < 0.5f) ? (current_recording_time % (1f/SplineController.smooth)) : 0f);
			float car_angle = DirsAngle(mytrans.forward, Vector3.forward, Vector3.right);
			CarPath car_path = new CarPath();
			car_path.y = mytrans.position.y;
			last_recorded_pos_z = car_path.z = mytrans.position.z;
			// The angle is cast to short, dropping its fraction.
			car_path.a = (short)car_angle;
			SplineController.path_recording.Add(car_path);
		}
	}
	private void ActivateGhost() {
        // Destroy is deferred until the end of the frame, so the rest of this method still runs.
        Destroy(this);
        // The ghost shows every upgrade and the top wheel tier; lamps, decals and the lower tiers
        // are hidden.
        armor_go.SetActive(true);
        nitro_go.SetActive(true);
        gun_go.SetActive(true);
        if (gun_go_2 != null) {
            gun_go_2.SetActive(true);
        }
        foreach (GameObject _lamp in lamps_objects) {
            if (_lamp != null) {
                _lamp.SetActive(false);
            }
        }
        foreach (Decal _decal in decals) {
            if (_decal != null) {
                _decal.gameObject.SetActive(false);
            }
        }
        foreach (GameObject child_wheel in wheel_low) {
            if (child_wheel != null) {
                child_wheel.SetActive(false);
            }
        }
        foreach (GameObject child_wheel in wheel_middle) {
            if (child_wheel != null) {
                child_wheel.SetActive(false);
            }
        }
        foreach (GameObject child_wheel in wheel_top) {
            // Mirrored top-tier wheels get positive x scale and a 180° turn about world up before
            // being combined.
            Transform child_wheel_trans = child_wheel.transform;
            Vector3 child_wheel_trans_scale = child_wheel_trans.localScale;
            if (child_wheel_trans_scale.x < 0f) {
                child_wheel_trans_scale.x *= -1f;
                child_wheel_trans.localScale = child_wheel_trans_scale;
                child_wheel_trans.Rotate(Vector3.up, 180f, Space.World);
            }
            if (child_wheel != null) {
                child_wheel.SetActive(true);
            }
        }
        // The ghost is moved kinematically; on ghost replays a SplineController is added to move
        // it.
        GetComponent<Rigidbody>().isKinematic = true;
        if (is_play_with_ghost) {
            gameObject.AddComponent<SplineController>();
        }
        AudioSource _audio = gameObject.GetComponent<AudioSource>();
        if (_audio != null) {
            Destroy(_audio);
        }
        // Merges every visible mesh into one mesh on the root, in root-local space, drawn with the
        // ghost material. The original children are then destroyed.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        int combine_count = 0;
        // Counts one combine entry per submesh of each enabled renderer that is active in the
        // hierarchy.
        foreach (MeshFilter mf in meshFilters) {
            MeshRenderer mr = mf.GetComponent<MeshRenderer>();
            if (mr != null && mr.enabled && mr.gameObject.activeInHierarchy) {
                combine_count += mf.sharedMesh.subMeshCount;
            }
        }
        MeshFilter[] new_meshFilters = new MeshFilter[combine_count];
        CombineInstance[] combine = new CombineInstance[combine_count];
        int iterator = 0;
        for (int i = 0; i < meshFilters.Length; i++) {
            MeshRenderer mr = meshFilters[i].GetComponent<MeshRenderer>();
            if (mr != null && mr.enabled && mr.gameObject.activeInHierarchy) {
                new_meshFilters[iterator] = meshFilters[i];
                iterator++;
                // A mesh with two submeshes fills two consecutive slots.
                if (meshFilters[i].sharedMesh.subMeshCount == 2) {
                    new_meshFilters[iterator] = meshFilters[i];
                    iterator++;
                }
            }
        }
        for (int i = 0; i < new_meshFilters.Length; i++) {
            for (int j = 0; j < new_meshFilters[i].sharedMesh.subMeshCount; j++) {
                combine[i].subMeshIndex = j;
                combine[i].mesh = new_meshFilters[i].sharedMesh;
                combine[i].transform = myTransform * new_meshFilters[i].transform.localToWorldMatrix;
                if (j == 0 && new_meshFilters[i].sharedMesh.subMeshCount == 2) {
                    i++;
                }
            }
        }
        MeshFilter mf_combine = gameObject.AddComponent<MeshFilter>();
        mf_combine.mesh = new Mesh();
        mf_combine.mesh.CombineMeshes(combine);
        MeshRenderer _mr = gameObject.AddComponent<MeshRenderer>();
        if (_mr != null) {
            _mr.material = Main.I.ghost_car;
        }
        gameObject.SetActive(true);
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        // The ghost starts at z 0, matching where FixedUpdate holds the player car before the
        // start.
        Vector3 pos_ = transform.position;
        pos_.z = 0f;
        transform.position = pos_;
    }
    private void Controls() {
        //флаги нажатых в этом кадре кнопок
        bool is_reload_butt_fire = false;
        bool is_reload_butt_accel = false;
        bool is_reload_butt_nitro = false;
        bool is_reload_butt_pause = false;
        bool is_reload_butt_tilt_left = false;
        bool is_reload_butt_tilt_right = false;
        if (!is_gameover) {
            // Cleared every frame, so input only lasts while a button or tilt is held.
            steer = 0f;
            accel = 0f;
            // Input is read only while fuel or nitro remains, and never while paused or during a
            // tutorial countdown.
            if (fuel > 0f || nitro > 0f) {
                if (!Menu.is_paused && Menu.timer_show_tutorial <= 0) {
                    if (Main.isTouch) {
                        if (!Main.isTiltWithButtons) {
                            // Accelerometer x with a ±0.05 dead zone, scaled by 3.2 and clamped:
                            // 0.2 gives 0.64, and 0.4 gives 1.
                            float last_acceleration_x = Input.acceleration.x;
                            if (last_acceleration_x > 0.05f || last_acceleration_x < -0.05f) {
                                steer = last_acceleration_x * 3.2f;
                            }
                            steer = Mathf.Clamp(steer, -1f, 1f);
                        }
                        // Each touch is raycast through the menu camera against the button
                        // colliders, so several touches can set several inputs in one frame.
                        foreach (Touch touch in Input.touches) {
                            Ray ray = Menu.I.cam_menu.ScreenPointToRay(touch.position);
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit, 40, Menu.I.raycastLayers)) {
                                if (hit.collider == Menu.I.butt_accel.col) {
                                    is_reload_butt_accel = true;
                                    if (!Menu.I.butt_accel.is_tap) {
                                        ScaleButton(Menu.I.butt_accel);
                                    }
                                    // While the nitro button is down, the accelerator does not
                                    // overwrite the 1.02 set by Nitro.
                                    if (!Menu.I.butt_nitro.is_tap) {
                                        accel = 1f;
                                    }
                                    // With fuel gone and only nitro left, the accelerator gives no
                                    // throttle.
                                    if (fuel == 0f) {
                                        accel = 0f;
                                    }
                                } else if (hit.collider == Menu.I.butt_fire.col) {
                                    is_reload_butt_fire = true;
                                    if (!Menu.I.butt_fire.is_tap) {
                                        ScaleButton(Menu.I.butt_fire);
                                    }
                                    // Firing needs a started race, a gun, no shot in flight and
                                    // ammo. Under paused time only a tutorial-granted shot may
                                    // fire.
                                    if (is_started && is_gun && !firePressed) {
                                        if (GunAmmo > 0) {
                                            if (Time.timeScale == 1 || (Time.timeScale == 0 && is_can_fire_in_tutorial)) {
                                                // The count of 3 is the Shaft burst length; the
                                                // other weapons ignore it.
                                                StartCoroutine(Fire(3));
                                            }
                                        }
                                    }
                                    // Tapping fire during a paused weapon tutorial completes it
                                    // and uses up the tutorial permission.
                                    if (Time.timeScale == 0 && is_can_fire_in_tutorial) {
                                        TutorialTaskComplete();
                                        is_can_fire_in_tutorial = false;
                                    }
                                } else if (hit.collider == Menu.I.butt_nitro.col) {
                                    is_reload_butt_nitro = true;
                                    if (!Menu.I.butt_nitro.is_tap) {
                                        ScaleButton(Menu.I.butt_nitro);
                                    }
                                    Nitro();
                                } else if (hit.collider == Menu.I.butt_pause.col) {
                                    is_reload_butt_pause = true;
                                    if (!Menu.I.butt_pause.is_tap) {
                                        ScaleButton(Menu.I.butt_pause);
                                    }
                                    if (Menu.I) {
                                        Menu.I.Escape();
                                    }
                                } else if (hit.collider == Menu.I.butt_tilt_left.col) {
                                    is_reload_butt_tilt_left = true;
                                    if (!Menu.I.butt_tilt_left.is_tap) {
                                        ScaleButton(Menu.I.butt_tilt_left);
                                    }
                                    steer = -steer_input_sens;
                                } else if (hit.collider == Menu.I.butt_tilt_right.col) {
                                    is_reload_butt_tilt_right = true;
                                    if (!Menu.I.butt_tilt_right.is_tap) {
                                        ScaleButton(Menu.I.butt_tilt_right);
                                    }
                                    steer = steer_input_sens;
                                }
                            }
                        }
                    }
                    // Before the start, throttle only calls StartingRace and is turned into -1, so
                    // the car brakes this frame instead of creeping.
                    if (!is_started) {
                        if (accel > 0f) {
                            StartingRace();
                        }
                        accel = -1f;
                    }
                    // After 80 s, if throttle was held more than 95% of the trip (e.g. 78 s of 81
                    // gives 96%), a window suggests saving fuel. The check runs once per race, and
                    // count_check_accel limits it to three races.
                    if (is_need_check_accel && !is_already_check_accel && count_check_accel < 3) {
                        if (accel > 0f) {
                            accel_timer += Time.deltaTime;
                            float current_trip_time = Time.time - start_time;
                            if (current_trip_time > 80f) {
                                float _percentage_accel_used = ((accel_timer / current_trip_time) * 100f);
                                if (_percentage_accel_used > 95f) {
                                    Main.DebugLog("Show SAVE FUEL window! accel_used_perc: " + _percentage_accel_used);
                                    Menu.I.ShowSaveFuelWindow((int)_percentage_accel_used);
                                }
                                is_already_check_accel = true;
                                count_check_accel++;
                            } 
                        }
                    }
                }
            }
        }
        // A button that was scaled up but got no touch this frame is scaled back.
        if (Main.isTouch) {
            //возвращаем масштаб отпущенных кнопок
            if (!is_reload_butt_accel && Menu.I.butt_accel.is_tap) {
                ScaleButton(Menu.I.butt_accel);
            }
            if (Menu.I.butt_fire.is_tap && !is_reload_butt_fire) {
                ScaleButton(Menu.I.butt_fire);
            }
            if (Menu.I.butt_nitro.is_tap && !is_reload_butt_nitro) {
                ScaleButton(Menu.I.butt_nitro);
            }
            if (Menu.I.butt_pause.is_tap && !is_reload_butt_pause) {
                ScaleButton(Menu.I.butt_pause);
            }
            if (Menu.I.butt_tilt_left.is_tap && !is_reload_butt_tilt_left) {
                ScaleButton(Menu.I.butt_tilt_left);
            } else if (Menu.I.butt_tilt_right.is_tap && !is_reload_butt_tilt_right) {
                ScaleButton(Menu.I.butt_tilt_right);
            }
        }
    }
	private void Tutorial() {
        // No tutorial progress after game over or with the fuel at zero.
        if (is_gameover || fuel == 0f) return;
        if (Menu.I != null && Menu.last_completed_tutorial_index < Menu.I.help_items.Length) {
            // Advances the tutorial countdown, which decides whether the timer text or the input
            // checks below run.
            Menu.I.UpdateTutorialTimer();
            if (Menu.timer_show_tutorial > 0) {
                if (Menu.I.help_timer != null) {
                    Menu.I.help_timer.text = String.Format("{0:0.0} " + Translate.I.DoTranslate("SECOND"), Menu.timer_show_tutorial);
                }
            } else {
                if (Menu.I.help_timer != null) {
                    Menu.I.help_timer.text = string.Empty;
                }
                // Pages that complete from input: 0 on throttle, 2 on nitro (accel above 1), 3 on
                // tilt beyond ±0.5, and 4 on any key, touch or joystick button 0. Escape held
                // alone does not count.
                if (Menu.auto_tutorial_index == 0) {
				    if (accel > 0f){
                        TutorialTaskComplete();
                    }
                }
                if (Menu.auto_tutorial_index == 2) {
                    if (accel > 1f) {
                        TutorialTaskComplete();
                    }
                }
                if (Menu.auto_tutorial_index == 3) {
                    if (steer > 0.5f || steer < -0.5f){
                        TutorialTaskComplete();
                    } 
                }
                if (Menu.auto_tutorial_index == 4) {
                    if (Input.anyKey && !Input.GetKey(KeyCode.Escape) || Input.touchCount > 0 || Input.GetKeyDown(KeyCode.JoystickButton0)) {
                        TutorialTaskComplete();
                    }
                }
            }
            // Each page opens once the car passes its z on its level. Fire, nitro, tilt and fuel
            // are on level 0; the later pages are on levels 2, 3 and 4.
            if (is_gun) {
                TutorialShow(HelpPage.fire, 33);
            }
            // Самое простое нитро
            if (is_nitro) {
                TutorialShow(HelpPage.nitro, 125);
            }
            // Почти всегда наклоны
            TutorialShow(HelpPage.tilt, 165);
            // Топлво всегда
            TutorialShow(HelpPage.fuel, 305);
            // трамплин
            if (is_gun) {
                TutorialShow(HelpPage.tramplin, 393, 2);
            }
            // босс
            if (is_gun) {
                TutorialShow(HelpPage.zombie_boss, 546, 3);
            }
            // кристалл
            if (is_gun) {
                TutorialShow(HelpPage.plasma_crystal, 124, 4);
            }
        }
	}
    private void TutorialShow(HelpPage help_page, int z_pos, int lvl_id = 0) {
        if (Main.current_level != null && Main.current_level.id == lvl_id) {
            if (mytrans.position.z > z_pos) {
                // Pages open in order: only pages after the last completed one, not already open,
                // and either repeatable or not yet completed.
                if ((int)help_page > Menu.last_completed_tutorial_index) {
                    if (Menu.auto_tutorial_index != (int)help_page) {
                        HelpItem _item = Menu.I.help_items[(int)help_page];
                        if ((_item.is_repeatability) || (!_item.is_repeatability && !_item.is_completed)) {
                            switch (help_page) {
                            // The nitro page stops throttle and grants 200 nitro when the tank is
                            // empty, so the task can be done.
                            case HelpPage.nitro:
                                accel = 0;
                                if (nitro == 0) {
                                    nitro += 200;
                                }
                                break;
                            case HelpPage.fire:
                            case HelpPage.tramplin:
                            case HelpPage.plasma_crystal:
                                // Weapon pages grant one round when empty and allow one shot under
                                // paused time.
                                if (GunAmmo == 0) {
                                    GunAmmo += 1;
                                }
                                is_can_fire_in_tutorial = true;
                                break;
                            // The boss page makes sure at least two rounds are loaded.
                            case HelpPage.zombie_boss:
                                if (GunAmmo == 0) {
                                    GunAmmo += 2;
                                } else if (GunAmmo < 2) {
                                    GunAmmo = 2;
                                }
                                is_can_fire_in_tutorial = true;
                                break;
                            }
                            Menu.I.ShowHelp((int)help_page, true);
                        }
                    }
                }
            }
        }
    }
    private void TutorialTaskComplete() {
        // Needs an open page that is not the last completed one, and a countdown that has run out
        // (timer below 0).
        if (Menu.auto_tutorial_index != -1 && Menu.auto_tutorial_index != Menu.last_completed_tutorial_index && Menu.timer_show_tutorial < 0) {
            Main.DebugLog("TutorialTaskComplete: " + Menu.auto_tutorial_index);
            Menu.last_completed_tutorial_index = Menu.auto_tutorial_index;
            HelpItem _item = Menu.I.help_items[Menu.auto_tutorial_index];
            _item.SetCompleted();
            if (_item.arrow_go != null) {
                _item.arrow_go.SetActive(false);
            }
            // -1 means no page is open; TutorialShow may then open the next one.
            Menu.auto_tutorial_index = -1;
            Main.AnalyticsTutorial(_item);
            //close window
            Menu.I.ResumePause(true);
            Menu.I.w_gameplay.Show(false);
        } else {
            Main.DebugLog("TutorialTaskCompleteFAIL");
        }
    }
    private void TutorialTaskCancel() {
        Menu.I.ResumePause(true);
        Menu.I.w_gameplay.Show(false);
    }
	private void StartingRace() {
        // The race starts only with no HUD, or when the second intro is not on screen and, in
        // multiplayer, the start time has passed.
        if (Menu.I == null || (Menu.I != null && WindowGUI.current != Menu.I.w_intro_2 && (!is_multiplayer || (is_multiplayer && multiplayer_start_time > 0f && multiplayer_start_time - Time.time <= 0f)))) {
            if (!is_started) {
                if (Main.isMusic && !SoundScript.RaceMusic.isPlaying) {
                    SoundScript.PlayMusic(SoundScript.RaceMusic, true);
                }
                is_started = true;
                // Start time and position are taken on the first start only; later calls do
                // nothing.
                start_time = Time.time;
                started_pos = mytrans.position;
                // The ghost's spline replay starts in the same frame as the player.
                if (SplineController.I != null) {
                    SplineController.I.FollowSpline();
                }
                if (is_multiplayer) {
                    ShowHint("   " + "GO" + "   ", HintType.standart, false);
                }
            }
        }
    }
    private void ScaleButton(Button butt) {
        // Toggles the pressed look: pressing grows x and y by 1.2, and releasing restores
        // start_scale exactly, so repeated taps never compound the scale.
        if (!butt.is_tap) {
            float new_local_scale = 1.2f;
            butt.trans.localScale = new Vector3(butt.trans.localScale.x * new_local_scale, butt.trans.localScale.y * new_local_scale, butt.trans.localScale.z);
        } else {
            butt.trans.localScale = butt.start_scale;
        }
        butt.is_tap = !butt.is_tap;
    }
    private void Nitro() {
        // Nitro can also start the race.
        StartingRace();
		if (is_started && is_nitro && nitro > 0) {
			// 1.02 marks nitro. It is above 1, so the extra push and higher speed cap apply, and
			// not below 1.02, so no fuel is burnt.
			accel = 1.02f;
			nitro_propeller_speed = 2000;
			if (Time.timeScale > 0f) {
				// Sound and particles switch on once per hold; is_nitro_effect stays true until
				// Update sees accel drop.
				if (!is_nitro_effect) {
                    if (Main.isSound) {
                        if (nitro_propeller != null) {
                            SoundScript.Nitro2.volume = SoundScript.Nitro2Volume;
                            SoundScript.PlaySound(SoundScript.Nitro2);
                        } else {
                            SoundScript.Nitro1.volume = SoundScript.Nitro1Volume;
                            SoundScript.PlaySound(SoundScript.Nitro1);    
                        }
                    }
                    foreach (ParticleSystem _particle in nitro_effects_new) {
                        if (nitro_propeller == null) {
                            _particle.startColor = Color.white;    
                        }
                        ParticleSystem.EmissionModule _particle_emission = _particle.emission;
                        _particle_emission.enabled = true;
                    }
                    is_nitro_effect = true;
                }
                // The nitro vibration replays at most every 9 s while held.
                if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled && Time.time > nitro_vibro_timer) {
                    next_vibro_time = 0;
                    nitro_vibro_timer = Time.time + 9f;
                    is_nitro_vibro_already_off = false;
                    TouchSense.instance.playBuiltinEffect(113);
                }
                foreach (ParticleSystem _particle in nitro_effects_new) {
                    // Particle lifetime flickers ±10% around its base at 40 rad/s.
                    _particle.startLifetime = nitro_effect_start_lifetime + nitro_effect_start_lifetime * Mathf.Sin(Time.time * 40) * 0.1f;
                }
                // Nitro drains only while it is actually used and time is running.
                nitro -= nitro_decrease * Time.deltaTime;
                nitro = Mathf.Clamp(nitro, 0f, max_nitro);
			}
		}
	}
    private void FlipsDetect() {
		// A flip starts when the car is more than 170° from forward with wheels 0 and 2 in the
		// air. A pitch below 60 marks a front flip, above 300 a back flip.
		if (flip_step == FlipType.None && angle_forward > 170 && !is_destroyed_wheels && !wheels[0].floorcontact && !wheels[2].floorcontact) {
			if (mytrans.eulerAngles.x < 60) {
				flip_step = FlipType.Front;
			} else if (mytrans.eulerAngles.x > 300) {
				flip_step = FlipType.Back;
			}
		} else if (flip_step != FlipType.None && angle_forward < 30) {
			if (mytrans.eulerAngles.x > 325f) {
				if (flip_step == FlipType.Front) {
					flip_step = FlipType.None;
					flips_temp++;
				} else if (flip_step == FlipType.Back) {
					flip_step = FlipType.None;
				}
			} else if (mytrans.eulerAngles.x < 30f) {
				if (flip_step == FlipType.Back) {
					flip_step = FlipType.None;
					flips_temp++;
				} else if (flip_step == FlipType.Front) {
					flip_step = FlipType.None;
				}
			}
		}
	}
	private void SlowDetect() {
        //таймер медленой езды - аварии.
        if (is_multiplayer) return;
        // Runs only while started, outside level 0, below 3 km/h, before game over and while not
        // disabled.
        if (is_started && Main.current_level != null && Main.current_level.id != 0 && CurrentSpeed < 3f && !is_gameover && too_slow_time != -1) {
			// Seconds left until the deadline.
			float current_time = too_slow_time - Time.time;
			// A passed or unset (0) deadline arms a fresh 5 s window. For example, a stall at t =
			// 10 gives the hint at about 12.5 and Finish after 14.
			if (current_time < 0) {
				is_too_slow_hint_active = false;
				too_slow_time = Time.time + 5f;
			} else {
                // Throttle resets the deadline to 0, so the next check arms a full 5 s again.
                if (accel > 0f) {
                    too_slow_time = 0f;
                }
                if (!is_too_slow_hint_active && current_time < 2.5f) {
					is_too_slow_hint_active = true;
					SoundScript.PlayVoice(SoundScript.TooSlowVoice);
					ShowHint(Translate.I.DoTranslate("TOO_SLOW"), HintType.big_top, false, true);	
				} else if (current_time < 1) {
                    Main.DebugLog("Finish");
                    // -1 disables the timer, so this path starts Finish only once.
                    too_slow_time = -1f;
                    StartCoroutine(Finish());
				}
			}
		}
	}
    private void PumpkinsMagnet() {
        if (!Menu.is_magnet_pumpkins || pumpkins_trans == null) return;
        if (!is_gameover) {
            for (int i = 0; i < pumpkins_trans.Length; i++) {
                if (pumpkins_trans[i] != null) {
                    Vector3 delta = pumpkins_trans[i].position - magnet_effect_trans.position;
                    float delta_magnitude = delta.magnitude;
                    // Pumpkins within 5 + magnet_delta_dist, with no layer-15 geometry in between,
                    // keep the effect lit for 0.35 s.
                    if (delta_magnitude < 5f + magnet_delta_dist && !Physics.Raycast(magnet_effect_trans.position, delta, delta_magnitude, (1 << 15))) {
                        magnet_timer = Time.time + 0.35f;
                        if (delta_magnitude < 3.3f + magnet_delta_dist) {
                            // Inside 3.3 + delta, a pumpkin moves towards the magnet by 10 × dt of
                            // the gap per frame, i.e. 20% of the gap at 50 fps.
                            pumpkins_trans[i].Translate(-delta * Time.deltaTime * 10f, Space.World);
                        }
                    }
                }
            }
        }
        if (magnet_effect_instance != null) {
            magnet_effect_emission.enabled = magnet_timer > Time.time;
        }
    }
    public void ShowHint(string _text, HintType type, bool isRefresh = false, bool isDestroyOld = false) {
        // After game over, hints are dropped unless the one-shot allow flag is set; the first hint
        // shown clears it.
        if (is_gameover && !Main.allow_to_show_hint_on_gameover) return;
        int _type_value = (int)type;
        // The hint object is picked by the enum's integer value, so hints_instance must follow the
        // enum order.
        if (Menu.I != null && Menu.I.hints_instance.Length > _type_value && Menu.I.hints_instance[_type_value] != null) {
            if (Main.allow_to_show_hint_on_gameover) {
                Main.allow_to_show_hint_on_gameover = false;
            }
            // Refresh only changes the text of a hint already showing. Otherwise the hint replays
            // only when asked to or when it is idle.
            if (isRefresh && Menu.I.hints_instance[_type_value].gameObject.activeSelf) {
                Menu.I.hints_instance[_type_value].tm.text = _text.ToUpper();
            } else if (isDestroyOld || !Menu.I.hints_instance[_type_value].gameObject.activeSelf) {
                //у кровавого хинта текст не меняем
                if (type != HintType.blood) {
                    Menu.I.hints_instance[_type_value].tm.text = _text.ToUpper();
                }
                Menu.I.hints_instance[_type_value].Animate();
            }
        } else {
            Main.DebugLogError("Error with hints!");
        }
    }
    public void ClearHints() {
        if (Menu.I != null) {
            // Hides every hint object at once; Finish calls this before the results window.
            foreach (objDestructorHints _hint in Menu.I.hints_instance) {
                if (_hint != null) {
                    _hint.gameObject.SetActive(false);
                }
            }
        }
    }
    private void UpdateProjector() {
        // Keeps the projector 2 above the car at x 0, following y and z.
        Main.instance_projector.position = new Vector3(0f, mytrans.position.y + 2f, mytrans.position.z);
    }
	private void Update() {
        //взрыв следует за машиной
        if (instance_expl_big != null) {
            instance_expl_big.position = mytrans.position;
        }
        if (Main.instance_projector != null) {
            UpdateProjector();
        }
        if (!is_destroyed_wheels && armor_rotate != null) {
            armor_rotate.Rotate(armor_rotate_axis, Time.deltaTime * 150);
        }
        float current_speed = CurrentSpeed;
        if (Menu.is_garage) {
            UpdateSuspensionGarage();
        } else {
			// Only forward progress counts, so rolling back does not lower the distance.
			if (car_real_distance < mytrans.position.z && !is_gameover) {
				car_real_distance = mytrans.position.z;
			}
            // Input runs first, so the tutorial checks and this frame's fuel burn see the new
            // accel and steer.
            Controls();
            Tutorial();
            ReplayRecord();
            if (Menu.I != null) {
                if (Menu.I.w_revive.gameObject.activeSelf) {
                    // Whole seconds left on the revive window. From 0 down to -4 the revive is
                    // cancelled. Setting revive_timer to 0 then makes the value -Time.time,
                    // outside that range once the run is older than 5 s.
                    int revive_timer_temp = (int)(revive_timer - Time.time); 
                    if (revive_timer_temp > 0) {
                        Menu.I.revive_timer.text = revive_timer_temp.ToString();
                    } else if (revive_timer_temp > -5) {
                        Menu.I.revive_timer.text = string.Empty;
                        Menu.I.ReviveCancel();
                        revive_timer = 0;
                    }
                }
                if (finish_collider != null) {
                    // Progress share from 0 to 1, which moves the car marker and stretches the
                    // progress line.
                    float progress_distance = Mathf.Clamp(car_real_distance / level_length, 0f, 1f);
                    Menu.I.progress_dist_car.localPosition = new Vector3(Menu.I.progress_dist_start_pos + (progress_distance * Menu.I.progress_dist_length), Menu.I.progress_dist_car.localPosition.y, Menu.I.progress_dist_car.localPosition.z);
                    Menu.I.progress_dist_line.localScale = new Vector3(progress_distance * Menu.I.progress_dist_scale, Menu.I.progress_dist_line.localScale.y, Menu.I.progress_dist_line.localScale.z);
                }
                //коины вверху справа
                if (is_show_surv_distance) {
                    Menu.I.coins_label_gameplay.tm.text = Mathf.RoundToInt(car_real_distance).ToString();
                } else if (is_transport_mode) {
                    Menu.I.coins_label_gameplay.tm.text = fuel_canister_count + "/" + fuel_canister_count_max;
                }
                //speed
                if (Menu.I.speed_arrow != null) {
                    // The arrow sweeps from -angle to +angle; at half of max_speed it sits at 0.
                    float speed_perc = current_speed / max_speed;
                    float arrow_angle = Mathf.Clamp(speed_perc * Menu.I.speed_arrow_angle * 2, 0f, Menu.I.speed_arrow_angle * 2);
                    Menu.I.speed_arrow.localRotation = Quaternion.Euler(0f, 0f, -Menu.I.speed_arrow_angle + arrow_angle);
                }
                Menu.I.speed_label.text = ((int)current_speed).ToString();
                //fuel && nitro
                if (Menu.I.fuel_bar != null && max_fuel > 0) {
                    Vector3 fuel_scale = Menu.I.fuel_bar.localScale;
                    // The bar length is the share of max_fuel, e.g. 750 of 1500 gives half of
                    // fuel_nitro_max_scale.
                    fuel_scale.x = Menu.I.fuel_nitro_max_scale * (fuel / max_fuel);
                    Menu.I.fuel_bar.localScale = fuel_scale;
                }
                if (is_nitro && Menu.I.nitro_bar != null) {
                    Vector3 nitro_scale = Menu.I.nitro_bar.localScale;
                    nitro_scale.x = Menu.I.fuel_nitro_max_scale * (nitro / max_nitro);
                    Menu.I.nitro_bar.localScale = nitro_scale;
                }
                //blink fuel icon
                if (is_low_fuel) {
                    // Blinks between white and red with PingPong, one full cycle about every 1.7
                    // s.
                    Menu.I.fuel_icon.material.color = Color.Lerp(Color.white, Menu.I.color_red_bright_text, Mathf.PingPong(low_fuel_timer * 1.2f, 1f));
                    low_fuel_timer += Time.deltaTime; 
                }
            }
			//если сбились с трасы и не можем доехать на нитро и топливе
			if (!is_gameover && fuel == 0 && nitro == 0 && current_speed < 10) {
				// Stuck with no fuel, no nitro and under 10 km/h ends the run. Finish sets
				// is_gameover at once, so this starts it only once.
				StartCoroutine(Finish());
			}
            // Low fuel triggers the hint and the blinking material once, until AddFuel clears the
            // flag.
            if (fuel < fuel_low_value && !is_low_fuel) {
                is_low_fuel = true;
                low_fuel_timer = 0;
                ShowHint(Translate.I.DoTranslate("FUEL_IS_OUT"), HintType.big, false);
                Main.I.gameplay_gui_anim.color = Color.white;
                Menu.I.fuel_icon.material = Main.I.gameplay_gui_anim;
            }
            // выключение звука нитро на хвосте. Объем
            if (is_nitro_effect && accel < 1.02f) {
                // Nitro released (accel below 1.02), so the fade is timed from now.
                nitro_last_time_use = Time.time;
                nitro_vibro_timer = 0;
                is_nitro_effect_fade_off = true;
                is_nitro_effect = false;
            }
            //затухание нитро
            if (is_nitro_effect_fade_off && nitro_last_time_use != 0 && accel < 1.02f) {
                // The fade reaches 1 after 0.4 s. Volume and particle colour go from full to
                // clear, and then emission and sound stop.
                float fade_value = (Time.time - nitro_last_time_use) * 2.5f; 
                if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled && !is_nitro_vibro_already_off) {
                    is_nitro_vibro_already_off = true;
                    TouchSense.instance.stopPlayingBuiltinEffect();
                }
                if (fade_value <= 1f && !is_destroyed_wheels) {
                    if (nitro_propeller != null) {
                        SoundScript.Nitro2.volume = Mathf.Lerp(SoundScript.Nitro2Volume, 0f, fade_value);
                    } else {
                        SoundScript.Nitro1.volume = Mathf.Lerp(SoundScript.Nitro1Volume, 0f, fade_value);   
                    }
                    if (nitro_propeller == null) {
                        foreach (ParticleSystem _particle in nitro_effects_new) {
                            if (_particle != null) {
                                _particle.startColor = Color.Lerp(Color.white, Color.clear, fade_value);
                            }
                        }
                    }
                } else {
                    foreach (ParticleSystem _particle in nitro_effects_new) {
                        if (_particle != null) {
                            ParticleSystem.EmissionModule _particle_emission = _particle.emission;
                            _particle_emission.enabled = false;
                        }
                    }
                    if (nitro_propeller != null) {
                        SoundScript.Nitro2.Pause();
                    } else {
                        SoundScript.Nitro1.Pause();
                    }
                    is_nitro_effect_fade_off = false;
                }
            }
            // The propeller slows smoothly towards 0 and stops turning below 5.
            if (nitro_propeller_speed > 5 && nitro_propeller) {
                nitro_propeller_speed = Mathf.Lerp(nitro_propeller_speed, 0, Time.deltaTime * 3);
                nitro_propeller.Rotate(-Vector3.up * nitro_propeller_speed * Time.deltaTime);
            }
			if (Main.isSound) {
				// Engine pitch runs from 0.5 at rest to 1.0 at max_speed, and the nitro sound from
				// 0.8 to 1.2.
				myaudio.pitch = 0.5f + Mathf.InverseLerp(0, (float)max_speed, current_speed) * 0.5f;
                float _pitch = 0.8f + Mathf.InverseLerp(0, (float)max_speed, current_speed) * 0.4f;
                if (nitro_propeller != null) {
                    SoundScript.Nitro2.pitch = _pitch;
                } else {
                    SoundScript.Nitro1.pitch = _pitch;    
                }
			}
            // These run only in races and after Controls, so they see this frame's input.
            FlipsDetect();
            SlowDetect();
            PumpkinsMagnet();
            CheckFuelCanisters();
        }
        //если машинка едет быстро, то пускаем пыль
        bool is_accelerating = !(accel == 0f);
        // Dust shows when throttling above 8 km/h or coasting above 15, and only while wheel 0
        // reports a dusty ground hit.
        if (instance_dust_front != null) {
            if ((is_accelerating && current_speed > 8f) || (!is_accelerating && current_speed > 15f)) {
                //смотрим переднее колесо.
                if (!is_destroyed_wheels && wheels[0].need_dust && !is_finished) {
                    // Размер частиц выставляем
                    if (is_accelerating) {
                        instance_dust_front.startSize = 2.5f;    
                    } else {
                        instance_dust_front.startSize = 2;
                    }
                    instance_dust_front_emission.enabled = true;
                } else {
                    instance_dust_front_emission.enabled = false;
                }
            } else {
                instance_dust_front_emission.enabled = false;
            }
        }
        // Wheel 2 on dusty ground counts as a landing, so flips are paid out here.
        if (!is_destroyed_wheels && wheels[2].need_dust) {
            // After a crash the car's velocity is zeroed once, the first time the back wheel
            // touches again.
            if (is_gameover_with_crush && !is_gameover_with_crush_add_force) {
                rig.velocity = Vector3.zero;
                is_gameover_with_crush_add_force = true;
            }
            if (instance_dust_back != null) {
                if ((is_accelerating && current_speed > 8f) || (!is_accelerating && current_speed > 15f)) {
                    //смотрим заднее колесо.
                    if (!is_finished) {
                        if (is_accelerating) {
                            instance_dust_back.startSize = 2.5f;
                        } else {
                            instance_dust_back.startSize = 2;
                        }
                        instance_dust_back_emission.enabled = true;
                    } else {
                        instance_dust_back_emission.enabled = false;
                    }
                } else {
                    instance_dust_back_emission.enabled = false;
                }
            }
            // Pays cost_flip and shows the hint, which adds ' (x2)' when two flips were made in
            // one jump.
            if (flips_temp > 0) {
				AddCoins(cost_flip, false);
                total_flips++;
                ShowHint(Translate.I.DoTranslate("FLIP") + (flips_temp > 1 ? " (x" + flips_temp + ")" : string.Empty), HintType.big, false);
                SoundScript.PlayVoice(SoundScript.FlipVoice);
                flips_temp = 0;
            } else if (angle_forward < 29f) {
                flip_step = FlipType.None;
            }
        } else if (instance_dust_back != null){
            instance_dust_back_emission.enabled = false;
        }
        // Fuel burns only for normal throttle: braking, coasting, nitro (1.02) and the pushes
        // above 1.02 burn nothing.
        if (!is_destroyed_wheels && (accel > 0f && accel < 1.02f)) {
            if (smoke_new != null) {
                smoke_new_emission.enabled = true;
            }
            fuel -= fuel_decrease * Time.deltaTime;
            fuel = Mathf.Clamp(fuel, 0f, max_fuel);
        } else if (smoke_new != null) {
            smoke_new_emission.enabled = false;
        }
        // Отложенный запуск вибрации
        if (next_vibro_time > 0 && Time.time > next_vibro_time && !is_vibro_started) {
            // Starts the vibration scheduled by VibroExplosion once its delay has passed.
            is_vibro_started = true;
            VibroExplosionStart();
        }
	}
    private void CarDamage(int damage) {
        // хп авто пока не используем
    }
	private void LateUpdate() {
        //следим за камерой
        if (camtrans != null) {
            // CameraShake moves the camera itself while it runs.
            if (!isShake) {
                float _nitro_forward = (accel > 1f ? 1 : 0); //если жмем на нитро
                // The target distance is km/h divided by 3, clamped to [5, 10.5] plus 1 under
                // nitro. So 24 km/h gives 8, and 45 km/h gives 10.5 (11.5 on nitro).
                float _current_speed_distance = Mathf.Clamp(CurrentSpeed / 3, min_dist, max_dist + _nitro_forward);
                if (is_finished) {
                    // At the finish the camera pulls back beyond the range, further still for the
                    // space rocket.
                    _current_speed_distance = max_dist + 1f + additional_finish_max_dist;
                }
                // Eases towards the target over about 1.5 s of frames.
                distance = Mathf.Lerp(distance, _current_speed_distance, Time.deltaTime / 1.5f);
                if (!is_finished) {
                    // Side view: x equals the distance and the height is a quarter of it above the
                    // car. z trails the car by max_dist/distance, which is 1 at 10.5 and 2.1 at 5.
                    Vector3 _newPos = new Vector3(
                        distance, 
                        mytrans.position.y + distance / 4,
                        mytrans.position.z - max_dist / distance - camera_z_pos
                    );
                    camtrans.position = _newPos;
                } else {
                    // After the finish the camera stops following. z eases towards level_length
                    // plus the lead, and in build index 2 y also eases towards 1.
                    Vector3 _finishPos = camtrans.position;
                    _finishPos.x = distance;
                    if (SceneManager.GetActiveScene().buildIndex == 2) {
                        _finishPos.y = Mathf.Lerp(_finishPos.y, 1f, Time.deltaTime / 2);
                    } else if (SceneManager.GetActiveScene().buildIndex == 10) {
                        additional_lenght_z = 17;
                    }
                    _finishPos.z = Mathf.Lerp(_finishPos.z, level_length + additional_lenght_z, Time.deltaTime / 2);
                    camtrans.position = _finishPos;
                }
            }
        }
	}
    private void Impulse(float force, float force_with_armor) {
        // A value above 1 would remove more than the forward speed, so such calls are ignored.
        if (force > 1f || force_with_armor > 1f) return;
        float _force = is_armor ? force_with_armor : force;
        // Removes that share of forward velocity: 20 m/s forward with 0.5 leaves 10 m/s. With
        // armor the second value is used instead.
        rig.velocity -= Vector3.Dot(mytrans.forward, rig.velocity) * mytrans.forward * _force * impulse_decrease;
        // Strong hits also shake the visual body at 1.5 times the shot strength.
        if (force > 0.1f) {
            ImpulsePseudoBody(multiplier: 1.5f * impulse_decrease);
        }
    }
    private void ImpulsePseudoBody(float multiplier) {
        // Shakes are limited to one per shootShakeDelay seconds.
        if (shootShakeImpulse > 0f && Time.time - lastShootShakeT > shootShakeDelay) {
            Vector3 rndDir = mytrans.right;
            if (shootShakeVariability > 0f) {
                // The random forward part, up to ±shootShakeVariability, tilts the wobble
                // direction.
                rndDir = rndDir + mytrans.forward * GetRand() * shootShakeVariability;
            }
            visShakeSpring.AddImpulse(-rndDir * (shootShakeImpulse * multiplier));
            lastShootShakeT = Time.time;
        }
    }
    //связь с пулями
    private void WeaponBulletInit() {
        // Shaft tracers and the ground impact exist only above LITE graphics; the second tracer is
        // a clone of the first instance.
        if (weapon_type == Weapon.Shaft && Main.GraphicsQuality != GFX.LITE) {
            GameObject _i1 = Instantiate(Main.I.bullet_trail);
            bullet_1 = _i1.GetComponent<objDestructorTrail>();
            GameObject _i2 = Instantiate(_i1);
            bullet_2 = _i2.GetComponent<objDestructorTrail>();
            GameObject _i3 = Instantiate(Main.I.bullet_impact_ground);
            bullet_impact_ground = _i3.GetComponent<WFX_AutoDestructShuriken>();
        }
        // Fire reads gun_effect_trans as the muzzle position.
        if (gun_effect != null) {
            gun_effect_trans = gun_effect.transform;    
        } else {
            Main.DebugLogError("Gun error!");
        }
    }
    //связь с кровью
    private void BloodInit() {
        if (Main.I != null) {
            // Pool of six small splats and one big splat, reused by ShowBlood.
            int _instance_blood_small_length = 6;
            blood_small_instances = new SpriteSheetAnimation[_instance_blood_small_length];
            for (int i = 0; i < _instance_blood_small_length; i++) {
                GameObject _i = Instantiate(Main.I.blood_small);
                blood_small_instances[i] = _i.GetComponent<SpriteSheetAnimation>();
            }
            GameObject _i2 = Instantiate(Main.I.blood_big);
            blood_big_instance = _i2.GetComponent<SpriteSheetAnimation>();
        }
    }
    private void ShowBlood(bool is_small, DamageType type, Vector3 pos) {
        // Melee blood turns to 90° and moves to x = 1; shot blood keeps its x and turns to 110°.
        Quaternion _rot = Quaternion.Euler(0f, (type == DamageType.Melee ? 90f : 110f), 0f);
        if (type == DamageType.Melee) {
            pos = new Vector3(1f, pos.y, pos.z);
        }
        if (is_small) {
            // Uses the first idle small splat. If all six are showing, this one is skipped.
            foreach (SpriteSheetAnimation _blood in blood_small_instances) {
                if (!_blood.gameObject.activeSelf) {
                    _blood.trans.position = pos; 
                    _blood.trans.rotation = _rot;
                    _blood.gameObject.SetActive(true);
                    break;
                }
            }
        } else {
            // The single big splat replays only once it has finished.
            if (!blood_big_instance.gameObject.activeSelf) {
                blood_big_instance.trans.position = pos;
                blood_big_instance.trans.rotation = _rot;
                blood_big_instance.gameObject.SetActive(true);
            }
        }            
    }
    //связь с экспловиями
    private void ExplosionsInit() {
        // Pooled effects are parked at z -30 until ShowExplosion moves and plays them.
        GameObject _i1 = (GameObject)Instantiate(Main.I.expl_very_small_fast, new Vector3(0f, 0f, -30f), Quaternion.Euler(0, -50, 0));
        instance_expl_fast_small = _i1.GetComponent<WFX_AutoDestructShuriken>();
        GameObject _i2 = (GameObject)Instantiate(Main.I.expl_very_big_fast, new Vector3(0f, 0f, -30f), Quaternion.Euler(0, -50, 0));
        instance_expl_fast_big = _i2.GetComponent<WFX_AutoDestructShuriken>();
        int _instance_expl_plus_small_length = 2;
        instance_expl_plus_small = new WFX_AutoDestructShuriken[_instance_expl_plus_small_length];
        for (int i = 0; i < _instance_expl_plus_small_length; i++) {
            GameObject _i = (GameObject)Instantiate(Main.I.expl_plus_small, new Vector3(0f, 0f, -30f), Quaternion.Euler(0, -50, 0));
            instance_expl_plus_small[i] = _i.GetComponent<WFX_AutoDestructShuriken>();
        }
        int _instance_expl_plus_big_length = 3;
        instance_expl_plus_big = new WFX_AutoDestructShuriken[_instance_expl_plus_big_length];
        for (int i = 0; i < _instance_expl_plus_big_length; i++) {
            GameObject _i = (GameObject)Instantiate(Main.I.expl_plus_big, new Vector3(0f, 0f, -30f), Quaternion.Euler(0, -50, 0));
            instance_expl_plus_big[i] = _i.GetComponent<WFX_AutoDestructShuriken>();
        }
    }
    public void ShowExplosion(ObjectPullType type, Vector3 pos, Quaternion rot) {
        // Fast effects replay their single instance even while it plays. The plus pools use the
        // first idle effect and drop the request when all are busy.
        switch (type) {
        case ObjectPullType.Expl_Fast_Small:
            if (instance_expl_fast_small != null) {
                instance_expl_fast_small.trans.position = pos; 
                instance_expl_fast_small.trans.rotation = rot;
                instance_expl_fast_small.PlayParticle();  
            }
            break;
        case ObjectPullType.Expl_Fast_Big:
            if (instance_expl_fast_big != null) {
                instance_expl_fast_big.transform.position = pos; 
                instance_expl_fast_big.PlayParticle();    
            }
            break;
        case ObjectPullType.Expl_Plus_Small:
            foreach (WFX_AutoDestructShuriken _effect in instance_expl_plus_small) {
                if (_effect != null && !_effect.gameObject.activeSelf) {
                    _effect.trans.position = pos; 
                    _effect.trans.rotation = rot;
                    _effect.PlayParticle();
                    break;
                }
            }
            break;
        case ObjectPullType.Expl_Plus_Big:
            foreach (WFX_AutoDestructShuriken _effect in instance_expl_plus_big) {
                if (_effect != null && !_effect.gameObject.activeSelf) {
                    _effect.trans.position = pos; 
                    _effect.trans.rotation = rot;
                    _effect.PlayParticle();
                    break;
                }
            }
            break;
        }
    }
    //связь с зомби
    private void ZombiePartsInit() {
        if (Main.I != null) {
            // One template per zombie part type, in the same order as the prefab array.
            zombies_parts_instances = new GameObject[Main.I.zombie_parts_array.Length];
            for (int i = 0; i < zombies_parts_instances.Length; i++) {
                zombies_parts_instances[i] = Instantiate(Main.I.zombie_parts_array[i]);
            }
        }
    }
    private void SpawnZombieParts(ZombiePartsAccessor zpa, bool is_explosion_to_camera) {
        // parts_type doubles as the template index, so values beyond the array are ignored.
        if (zpa != null && zombies_parts_instances.Length > 0 && (int)zpa.parts_type < zombies_parts_instances.Length) {
            Vector3 _pos; 
            Quaternion _rot;
            // Crawl and run zombies spawn parts at their pivot; the tank gets a small offset, and
            // the rest use the zombie position turned 180°.
            switch (zpa.parts_type) {
            case ZombieTypeParts.zombie_crawl_parts:
            case ZombieTypeParts.zombie_run_parts:
                _pos = zpa.parts_spawn_pivot.position;
                _rot = zpa.parts_spawn_pivot.rotation;
                break;
            case ZombieTypeParts.zombie_tank_parts:
                _pos = zpa.zombie.ztr.position + new Vector3(0, 0.11f, 0.2f);
                _rot = Quaternion.Euler(0f, 180f, 0f);
                break;
            default:
                _pos = zpa.zombie.ztr.position;
                _rot = Quaternion.Euler(0f, 180f, 0f);
                break;
            }
            GameObject _parts = (GameObject)Instantiate(zombies_parts_instances[(int)zpa.parts_type], _pos, _rot);
            // Parts thrown at the camera mark the boss explosion for tanks.
            if (is_explosion_to_camera) {
                ZombieParts _cut = _parts.GetComponent<ZombieParts>();
                if (zpa.parts_type == ZombieTypeParts.zombie_tank_parts) {
                    _cut.isExplosionBoss = true;
                }
                _cut.isExplosionToCamera = true;
            }
            _parts.SetActive(true);
        }
    }
    //связь с тыквами
    private void PumpkinCrushInit() {
        if (Main.I != null) {
            pumpkin_crush_instance = Instantiate(Main.I.pumpkin_crush);
        }
    }
    //хинты урона
    private void DamageHintsInit() {
        if (Main.I != null) {
            Menu.I.hints_damage_instance = new objDestructorHints[5];
            for (int i = 0; i < Menu.I.hints_damage_instance.Length; i++) {
                Menu.I.hints_damage_instance[i] = Instantiate(Main.I.hp_damage_prefab);
            }
        }
    }
    public void ShowDamage(string value_damage, float scale_damage) {
        for (int i = 0; i < Menu.I.hints_damage_instance.Length; i++) {
            objDestructorHints hdi = Menu.I.hints_damage_instance[i];
            if (!hdi.gameObject.activeSelf) {
                hdi.tm.text = value_damage;
                hdi.scale_damage = scale_damage;
                hdi.speed_damage = Mathf.Lerp(1f, 6f, CurrentSpeed / max_speed);
                hdi.vector_damage = new Vector3(0f, -UnityEngine.Random.Range(0.15f, 0.35f), 1f);
                hdi.Animate();
                break;
            }
        }
    }
    private IEnumerator Fire(int count) {
        // firePressed stays true until the coroutine ends, and the shot can also start the race.
        firePressed = true;
        StartingRace();
        // Ammo is spent before any hit test, so a missed shot still costs a round.
        GunAmmo --;
        Transform target = null;
        Dictionary<Transform, RaycastHit> targets = new Dictionary<Transform, RaycastHit>();
        bool is_hit_successful = false;
        hit_point = Vector3.zero;
        Vector3 fire_point = Vector3.zero;

        // Seven parallel rays along the car's forward axis, starting from 5.5 ahead and 2 down (i
        // = -3) to 0.5 behind and 2 up (i = 3), each 20 long.
        for (int i = -3; i < 4; i ++) {
            fire_point = mytrans.position;
            fire_point += mytrans.forward * (2.5f - i);
            fire_point += mytrans.up * i / 1.5f;
            RaycastHit hit;
            if (Physics.Raycast(fire_point, mytrans.forward, out hit, 20f, Main.I.fire_layers)) {
                Transform _trans = hit.collider.gameObject.transform;
                // Layer-15 hits never become targets, and duplicates by transform are skipped. The
                // search stops once three targets are found.
                if (!targets.ContainsKey(_trans) && hit.collider.gameObject.layer != 15) {
                    targets.Add(_trans, hit);
                }
                if (targets.Count > 2) {
                    break;
                }
            }           
        }
        // The closest target to the car by squared distance is chosen.
        foreach (KeyValuePair<Transform, RaycastHit> _target in targets) {
            if (target == null) {
                target = _target.Key;
            } else if ((target.position - mytrans.position).sqrMagnitude > (_target.Key.position - mytrans.position).sqrMagnitude) {
                target = _target.Key;
            }
        }

        if (target != null) {
            string _tag = target.gameObject.tag;
            hit_point = target.position;
            if (_tag == "zombie") {
                if (target.name.Contains("zombie_crawl")) {
                    hit_point += Vector3.up * 0.3f;
                } else if (!target.name.Contains("HumanPelvis")) {
                    // Aim height for standing zombies scales with distance as 0.7 + 0.6 × (1 -
                    // d²/100), so 5 m gives 1.15. Beyond 10 m Lerp clamps it to 0.7.
                    hit_point += Vector3.up * Mathf.Lerp(0.7f, 1.3f, 1f - (target.position - mytrans.position).sqrMagnitude / 100f);
                }
            } else if (_tag == "bus") {
                hit_point -= Vector3.forward * 0.5f;
            } else if (_tag == "bat") {
                hit_point += Vector3.up * 1f;
            }
            if (gun_effect_trans != null) {
                fire_point = gun_effect_trans.position;
                RaycastHit hit_check_ground;
                // Layer-15 geometry between the gun and the aim point blocks the kill, but the
                // shot effects below still play.
                if (!Physics.Raycast(fire_point, hit_point - fire_point, out hit_check_ground, (hit_point - fire_point).magnitude, (1 << 15))) {
                    is_hit_successful = true;
                    switch (_tag) {
                    case "zombie":
                        KillZombie(DamageType.Fire, target.gameObject);
                        break;
                    case "barrel":
                    case "barrel_throw":
                    case "barrel_big":
                    case "barrel_with_corpses":
                        KillBarrel(DamageType.Fire, target.gameObject, target);
                        break;
                    case "ice_crystal":
                        KillIceCrystal(DamageType.Fire, target.gameObject);
                        break;
                    case "snow_man":
                        KillSnowMan(DamageType.Fire, target.gameObject);
                        break;
                    case "bus":
                        break;
                    case "tramplin_barrel":
                        KillTramplinBarrel(DamageType.Fire, target.gameObject, target);
                        break;
                    case "bat":
                        KillBat(DamageType.Fire, target.gameObject, target);
                        break;
                    default:
                        // ничего не делаем при попадании в стену
                        break;  
                    }
                }
            }
        } else {
            //если там нет объекта но есть пол, то делаем эффект как будто попал и отображаем попадение
            target = null;
            // With no target, a layer-15 hit straight ahead still gets a ground impact effect.
            is_hit_successful = false;
            fire_point = gun_effect_trans.position;
            RaycastHit hit;
            if (Physics.Raycast(fire_point, mytrans.forward, out hit, 20f, (1 << 15))) {
                target = hit.collider.gameObject.transform;
                targets.Add(target, hit);
                hit_point = hit.point;
                if (weapon_type == Weapon.Shaft && bullet_impact_ground != null) {
                    bullet_impact_ground.transform.position = hit_point;
                    bullet_impact_ground.PlayParticle();
                }
            }
        }
        // Короткий импульс тряски  
        ImpulsePseudoBody(1f);
        // The shake above plays for every weapon; the visuals and timing then depend on the weapon
        // type.
        if (weapon_type == Weapon.Shaft) {
            SoundScript.PlaySound(SoundScript.Gun);
            // The tracer start moves ahead with speed, e.g. 140 km/h moves it 2 units.
            Vector3 fire_point_temp = gun_effect_trans.position + mytrans.forward * CurrentSpeed / 70;
            if (is_hit_successful) {
                fire_direction = (hit_point - fire_point_temp).normalized;
            } else {
                fire_direction = mytrans.forward;
            }
            // Each round takes 0.1 s of real time, so bursts also play while time is paused for
            // the tutorial.
            while (count > 0) {
                if (gun_effect != null) {
                    gun_effect.Emit(5);
                }
                //плагин трассера
                if (Main.GraphicsQuality != GFX.LITE && count > 1) {
                    if (count == 3) {
                        bullet_1.transform.position = fire_point_temp;
                        bullet_1.PlayTrail();
                    } else if (count == 2) {
                        bullet_2.transform.position = fire_point_temp;
                        bullet_2.PlayTrail();
                    }
                }
                // Vibration fires during the last 0.06 s of the second round.
                bool is_vibro_start = false;
                var pauseEndTime = Time.realtimeSinceStartup + 0.1f;
                while (Time.realtimeSinceStartup < pauseEndTime) {
                    if (count == 2 && !is_vibro_start && Time.realtimeSinceStartup > pauseEndTime - 0.06f) {
                        is_vibro_start = true;
                        if (!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
                            TouchSense.instance.playBuiltinEffect(22);
                        }
                    }
                    yield return null;
                }
                count--;
            }
		} else if (weapon_type == Weapon.Fire) {
		    // The flame beam shows for 0.3 s, with vibration after 0.18 s.
		    SoundScript.PlaySound(SoundScript.GunFire);
            fire_laser.hit_point = hit_point;
            fire_laser.lineRenderer.enabled = true;
            fire_laser.Raycast();
            fire_laser.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.18f);
            if (!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
                TouchSense.instance.playBuiltinEffect(43);
            }
            yield return new WaitForSeconds(0.12f);
            fire_laser.gameObject.SetActive(false);
        } else if (weapon_type == Weapon.Electro) {
            // The electric beam shows for 0.3 s, with vibration at the halfway point.
            SoundScript.PlaySound(SoundScript.GunElectro);
            electro.hit_point = hit_point;
            electro.lineRenderer.enabled = true;
            electro.Raycast();
            electro.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.15f);
            if (!Application.isEditor && !is_nitro_effect && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
                TouchSense.instance.playBuiltinEffect(31);
            }
            yield return new WaitForSeconds(0.15f);
            electro.gameObject.SetActive(false);
        }
        firePressed = false;
    }
    public void VibroExplosion() {
        // Skipped in the editor, during nitro, and when vibration failed or is turned off.
        if (Application.isEditor || is_nitro_effect || TouchSense.is_vibro_init_failed || !TouchSense.is_vibro_enabled) {
            return;
        }
        is_vibro_started = false;
        // Update starts the vibration once this time passes.
        next_vibro_time = Time.time + vibro_delay;
    }
    private void VibroExplosionStart() {
        if (!Application.isEditor) {
            TouchSense.instance.playBuiltinEffect(80);
        }
    }
    public static void VibroStop() {
    }
    private IEnumerator CameraShake() {
		// Only one shake runs at a time, and none after game over.
		if (isShake || is_gameover) yield break;
		isShake = true;
        float last_max_delta = Time.maximumDeltaTime;
        // Caps the frame delta at 0.02 while shaking and restores it afterwards.
        Time.maximumDeltaTime = 0.02f;
		float hitTime = Time.time;
		int shakeCounter = 3;
		float shakeDistance = 0.6f;
		while (shakeCounter > 0) {
			// Each cycle is one sine period (2π/55 ≈ 0.11 s). Three cycles run along z with
			// amplitudes 0.6, 0.3 and 0.15.
			float timer = (Time.time - hitTime) * 55;
			float shake = Mathf.Sin(timer) * shakeDistance;
			Vector3 newPos = new Vector3(distance, mytrans.position.y + distance / 4, mytrans.position.z - max_dist / distance - camera_z_pos + shake);
			camtrans.position = newPos;
			if (timer > Mathf.PI * 2) {
				hitTime = Time.time;
				shakeDistance *= 0.5f;
				shakeCounter--;
			}
			yield return null;
		}
        Time.maximumDeltaTime = last_max_delta;
		isShake = false;
	}
	//Разрушаем колёса т.е. симуляцию
	public void DestroyWheels(bool is_can_revive) {
        // Runs once per crash. Once a finish of a level above 0 has been reached, the car cannot
        // be destroyed.
        if (is_destroyed_wheels || (is_finished && Main.current_level != null && Main.current_level.id > 0)) return;
        // A revive needs a revivable cause, more than 250 fuel, a reward available, and the
        // cooldown passed.
        if (is_can_revive && fuel > 250 && Menu.I != null && Menu.I.adv_contoller.IsRewardAvailable() ) {
            if (Menu.I.ReviveCooldown()) {
                is_revive_available = true;    
            }
        }
        // Flags are set before the effects, so Update and HandleMotor stop using the wheels this
        // frame.
        is_destroyed_wheels = true;
        is_gameover_with_crush = true;
        CarDamage(10000);
        //Отключаем затухающий дым
        if (smoke_damage_low_hp != null) {
            smoke_damage_low_hp.SetActive(false);
        }
        ShowHint(Translate.I.DoTranslate("CRASH_1"), HintType.big, false, true);
        SoundScript.PlayVoice(SoundScript.Crush1Voice);
        if (Main.GraphicsQuality != GFX.LITE) {
            ShowHint(string.Empty, HintType.blood, false);
        }
        // Started by name, matching the barrel paths that start it the same way.
        StartCoroutine("CameraShake");
        VibroExplosion();
        GameObject _expl_big = (GameObject)Instantiate(Main.I.expl_big, mytrans.position, Quaternion.Euler(0, -50, 0));
        if (_expl_big.transform) {
            instance_expl_big = _expl_big.transform;
        }
        SoundScript.PlaySound(SoundScript.Explosion);
        myaudio.Stop();
        // On transport levels the canisters are lost with the crash.
        if (Main.current_level != null && Main.current_level.is_transport) {
            DestroyFuelCanisters();
        }
        //взрываем колёса
        for (int i = 0; i < wheels.Length; i++) {
            // Each wheel is blown off by ExplForce, and its collider is disabled so the body
            // drops.
            ExplForce(wheels[i].transform, 150, 500, false, true);
            wheels[i].col.enabled = false;
        }
        //применяем ко всем объектам факт сдохтости тачки
        car_materials_for_revive.Clear();
        // Every car renderer except layer 10 (the wheels) gets the crashed material. Its current
        // materials are kept only when a revive is possible.
        MeshRenderer[] _renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer _renderer in _renderers) {
            if (_renderer.gameObject.layer != 10) {
                Material[] mats = _renderer.materials;
                if (is_revive_available) {
                    car_materials_for_revive.Add(_renderer, _renderer.sharedMaterials); //для воскрешения
                }
                for (int i = 0; i < mats.Length; i++) {
                    mats[i] = Main.I.crashed_car;
                }
                _renderer.materials = mats;
            }
        }
        //взрываем улучшения машинки
        if (is_nitro && is_nitro_destroy && nitro_go != null) {
            // Blown-off upgrades get a DynamicObstacle; is_revive_available is already set, so
            // ExplForce clones them when a revive is possible.
            ExplForce(nitro_go.transform, 30, 60, true, false);
        }
        if (is_armor && armor_go != null) {
            ExplForce(armor_go.transform, 300, 400, true, false);
        }   
        if (is_armor && armor_rotate != null && armor_go.transform != armor_rotate) {
            ExplForce(armor_rotate, 150, 200, true, false);

        }
        if (is_gun) {
            if (gun_go != null) {
                ExplForce(gun_go.transform, 100, 200, true, false);
            }
            if (gun_go_2 != null) {
                ExplForce(gun_go_2.transform, 100, 200, true, false);
            }
        }
        // With a revive on offer, the revive window opens instead of Finish; ghost replays always
        // finish.
        if (is_revive_available && !is_play_with_ghost) { //если мы воскрашиваемся - не умираем, ждем и показываем окно воскрешения
            if (!is_gameover) {
                StartCoroutine(ReviveWindow());    
            }
        } else if (!is_gameover) {
            StartCoroutine(Finish());
        }      
    }
    private IEnumerator ReviveWindow() {
        // Ends input at once, waits 3 s, then opens the revive window with 6 s to decide.
        is_gameover = true;
        accel = 0;
        steer = 0;
        yield return new WaitForSeconds(3f);
        revive_timer = Time.time + 6f;
        Menu.I.w_revive.Show(false);
    }
    public void ReviveCar() {
        // Bombs within 15 units are removed so the revived car does not land on one.
        GameObject[] _bombs = GameObject.FindGameObjectsWithTag("bomb");
        for (int i = 0; i < _bombs.Length; i++) {
            if (Vector3.Distance(_bombs[i].transform.position, mytrans.position) < 15f) {
                Destroy(_bombs[i]);
            }
        }
        // Wheels reappear with their colliders on; visual positions come back through HandleMotor.
        for (int i = 0; i < wheels.Length; i++) {
            wheels[i].transform.gameObject.SetActive(true);
            wheels[i].col.enabled = true;
        }
        // Восстановление взорванных объектов.
        for (int i = 0; i < car_destroy_parts_go.Count; i++) {
            // The clones blown off in the crash are removed, and the hidden originals are shown
            // below.
            Destroy(car_destroy_parts_go[i]);
        }
        foreach (KeyValuePair<MeshRenderer, Material[]> _car_material in car_materials_for_revive) {
            if (_car_material.Key != null) {
                _car_material.Key.materials = _car_material.Value;
            }
        }
        if (is_nitro && is_nitro_destroy && nitro_go != null) {
            nitro_go.SetActive(true);
        }
        if (is_armor && armor_go != null) {
            armor_go.SetActive(true);
        }
        if (is_armor && armor_rotate != null && armor_go.transform != armor_rotate) {
            armor_rotate.gameObject.SetActive(true);
        }
        if (is_gun) {
            if (gun_go != null) {
                gun_go.SetActive(true);
            }
            if (gun_go_2 != null) {
                gun_go_2.SetActive(true);
            }
        }
        // The car is set upright and lifted 1 unit clear of the ground.
        mytrans.rotation = Quaternion.identity;
        Vector3 _pos = mytrans.position;
        _pos.y += 1;
        mytrans.position = _pos;
        // SlowDetect gives a 10 s grace period before the slow timer can end the revived run.
        too_slow_time = Time.time + 10f;
        is_gameover = false;
        is_destroyed_wheels = false;
        is_revive_available = false;
        // A revived run is not saved as a ghost.
        is_record_path = false;
        myaudio.Play();
        Menu.I.ReviveSetTime();
        Menu.I.w_gameplay.Show(false);
    }
    public void ReviveResetTimer() {
        revive_timer = 0;
    }
	private void ExplForce(Transform _original_trans, int min_force, int max_force, bool is_add_DynamicObstacle, bool is_wheels) {
        Transform _trans;
		// With a revive possible, a detached clone flies off and the original is hidden for
		// ReviveCar. Otherwise the part itself gets the rigidbody.
		if (is_revive_available) {
            GameObject _expl_object = (GameObject)Instantiate(_original_trans.gameObject, mytrans);
            _expl_object.transform.parent = null;
            _original_trans.gameObject.SetActive(false);
            _trans = _expl_object.transform;
            car_destroy_parts_go.Add(_expl_object);
		} else {
            _trans = _original_trans;
        }
        _trans.gameObject.AddComponent<Rigidbody>();
        // An existing collider is switched on; otherwise a BoxCollider is added.
        if (_trans.gameObject.GetComponent<Collider>() != null) {
            _trans.gameObject.GetComponent<Collider>().enabled = true;
        } else {
            if (is_wheels) {
                // Mirrored wheels get positive x scale and a 180° local turn before their
                // BoxCollider is added.
                if (Mathf.Sign(_trans.localScale.x) < 0f) {
                    Vector3 _local_pos_scale = _trans.localScale;
                    _local_pos_scale.x *= -1f;
                    _trans.localScale = _local_pos_scale;
                    Quaternion _local_pos_rot = _trans.localRotation;
                    _local_pos_rot *= Quaternion.Euler(0, 180, 0);
                    _trans.localRotation = _local_pos_rot;
                }
            }
            _trans.gameObject.AddComponent<BoxCollider>();
        }
        if (is_add_DynamicObstacle) {
            _trans.gameObject.AddComponent<DynamicObstacle>();
        }
		// The int Range excludes max. The force comes from 1 unit below the car with radius 1000,
		// so distance barely weakens it.
		_trans.gameObject.GetComponent<Rigidbody>().AddExplosionForce(UnityEngine.Random.Range(min_force, max_force), mytrans.position - Vector3.up * 1, 1000);
		_trans.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
	}
	//Физическое моделирование двигателя и колёс
	public void HandleMotor(float accel) {
        // The accel parameter hides the static field, so the changes below affect only this step.
        if (is_destroyed_wheels) return;
		//режем скорость
		if (CurrentSpeed > (accel > 1 ? max_speed + 10 : max_speed)) {
			// Over the cap throttle is dropped: max_speed, or max_speed + 10 when accel is above
			// 1.
			accel = 0;
		}
        float delta_time = Time.fixedDeltaTime;
		bool brake = false;
        // Negative accel brakes at torque/2, e.g. 280 for 560. Coasting above 15 km/h brakes
        // lightly at torque/70, i.e. 8.
        if (accel < 0) {
			brake = true;
            brakeTorque = torque / 2;
			accel = 0;
		} else if (accel == 0 && CurrentSpeed > 15) {
			brake = true;
            brakeTorque = torque / 70;
		}
        float newTorque = 0;
		int wheelsTouch = 0;
		foreach (WheelData data in wheels) {
			Quaternion quat;
			Vector3 position;
			WheelCollider wheel = data.col;
            // The visual wheel copies the collider's world pose before its height is corrected.
            data.col.GetWorldPose(out position, out quat);
            data.transform.position = position;
			data.transform.rotation = quat;
            if (!Menu.is_garage) {
                Vector3 localPos = data.transform.localPosition;
                WheelHit hit;
                //поиск пола и обнаружение эффекта пыли
                if (wheel.GetGroundHit(out hit)) {
                    // Only wheels 0 and 2 record dust; ground tagged no_dust turns it off.
                    if (data == wheels[0] || data == wheels[2]) {
                        if (hit.collider.tag == "no_dust") {
                            data.need_dust = false;
                        } else {
                            data.need_dust = true;
                        }
                    }
                    // The visual wheel is moved so its rim meets the hit point, but never above
                    // its start height.
                    float groundDist = Vector3.Dot(data.transform.position - hit.point, mytrans.up);
                    localPos.y -= groundDist - wheel.radius;
                    data.floorcontact = true; //контактирует с полом
                    wheelsTouch++;
                    //запоминаем время сильного сжатия подвески
                    if (groundDist < 0.25f && Time.time - last_time_suspension > 0.5f) {
                        // Marks a hard suspension compression, at most every 0.5 s.
                        last_time_suspension = Time.time;
                    }
                    if (localPos.y > data.startPos.y) {
                        localPos.y = data.startPos.y;
                    }
                } else { //если ничего не найдено, то возвращаем позицию колеса в исходное положение
                    // In the air the wheel eases down to full travel, and contact and dust clear.
                    localPos.y = Mathf.Lerp(localPos.y, data.startPos.y - suspensionDistance, delta_time * 3f);
                    data.transform.localPosition = localPos;
                    data.floorcontact = data.need_dust = false; //не контактирует с полом
                }
                data.transform.localPosition = localPos;
            }
		}
        // Drive needs at least two wheels on the ground.
        if (wheelsTouch >= 2) {
            // Per-wheel torque is 3040 × torque / 5000 × accel / wheels_count: with 560 torque,
            // throttle 1 and 4 wheels, that is 85.1, and 86.8 under nitro.
            newTorque = 3040f * torque / 5000f * accel / wheels_count;
        }
		foreach (WheelData data in wheels) {
            // Every collider gets the same torque, so drive type does not split it.
            data.col.motorTorque = newTorque;
            data.col.brakeTorque = brake ? brakeTorque : 0f;
        }
    }
	//гаражная подвесь
    private void UpdateSuspensionGarage() {
        foreach (WheelData data in wheels) {
			WheelCollider wheel = data.col;
			RaycastHit hit;
			// In the garage each visual wheel is placed one radius above layer-15 ground found
			// within 2 units below its collider.
			if (Physics.Raycast(data.col_transform.position, -mytrans.up, out hit, 2f, (1 << 15))) {
				Vector3 localPos = data.transform.localPosition;
                localPos.y -= Vector3.Dot(data.transform.position - hit.point, mytrans.up) - wheel.radius;
                data.transform.localPosition = localPos;
            }
        }   
    }
    private void CheckPoint(GameObject go, bool is_survive) {
        // The sign sound, lamp and lens flare play for every checkpoint; the refill is for
        // survival checkpoints only.
        SoundScript.PlaySound(SoundScript.SignCrush);
        //включаем лампу на объекте Checkpoint
        Checkpoint tmp_cp = go.GetComponent<Checkpoint>();
        if (tmp_cp) {
            tmp_cp.lamp.SetActive(true);
        }
        if (camera_main != null) {
            FlareLayer _flare_layer = camera_main.GetComponent<FlareLayer>();
            if (_flare_layer != null) {
                _flare_layer.enabled = true;
            }
        }
        // Survival checkpoints refill: +400 fuel, +20% nitro capped at max, +10 ammo, and full
        // health.
        if (is_survive) {
            SoundScript.PlayVoice(SoundScript.CheckpointVoice);
            ShowHint(Translate.I.DoTranslate("CHECKPOINT"), HintType.big_top, false, true);
            AddFuel(400);
            nitro += max_nitro * 0.2f;
            if (nitro > max_nitro) {
                nitro = max_nitro;
            }
            GunAmmo += 10;
            health = start_health;
            CarDamage(0);
        }
    }
    private void AddFuel(int value) {
        // No cap at max_fuel here; Update clamps fuel only while burning it.
        fuel += value;
        // Crossing the low-fuel mark clears the warning and restores the normal icon.
        if (is_low_fuel && fuel >= fuel_low_value) {
            is_low_fuel = false;
            Menu.I.fuel_icon.material = Main.I.gameplay_gui_default;
        }
    }
    public void FinishVoid() {
        // Public way to start the Finish coroutine.
        StartCoroutine(Finish());
    }
    private IEnumerator Finish() {
        race_time = 0;
        // HP and points are read before anything is saved, so they hold the values from before
        // this run.
        int delta_time = 0, new_distance = 0, last_distance = 0, best_distance = 0, last_car_hp = Car.GetHP(), last_points = (Main.current_level != null ? Main.current_level.GetCurrentPoints() : 0), last_fuel_canisters = 0, final_coins = 0;
        bool is_save_replay = false, is_new_record_time_in_ghost = false, is_good_car = false;
        // finish_time exists only for finished runs; otherwise race_time stays 0 and shows as
        // dashes.
        if (is_finished) {
            finish_time = Time.time;
        }
        // Game over is set first, which stops input, coin gain, the slow timer and repeat Finish
        // calls.
        is_gameover = true;
        accel = 0;
        steer = 0;
        Main.DebugLog("Finished. Dist: " + car_real_distance + ", Fuel: " + fuel + " (" + (fuel / max_fuel) * 100f + "%)");
        if (Menu.I != null && Main.current_level != null) {
            // A good car is the level's own car (id = level id - 1). Only it updates distance
            // records and car HP.
            is_good_car = Main.current_car_id == Main.current_level.id - 1;
            // Coins are points scaled by car HP percent, doubled by the doubler: 300 points at 80
            // HP give 240, or 480 doubled.
            final_coins = Mathf.RoundToInt(points * ((float)last_car_hp / 100f)) * (Menu.is_coins_doubler ? 2 : 1);
            if (WindowGUI.current == Menu.I.w_help) {
                TutorialTaskCancel();
            }
            // The first finish of level 0 pays at least the price of car 0.
            if (Main.current_level.id == 0 && is_finished && last_points == 0 && final_coins < Main.I.cars[0].price) {
                final_coins = Main.I.cars[0].price;
            }
            Menu.I.AddCoins(final_coins, "Reward", ("Level_" + Main.current_level.id));
            // Canister points are added after coins, so they only raise the saved score.
            if (Main.current_level.is_transport && is_finished) { //даем очки за собранные канистры очки
                points += (fuel_canister_count * points_for_fuel_canister);
            }
            // Points are saved on a finish, or on survival levels, when they beat the record.
            if (is_finished || Main.current_level.is_survive) {
                if (points > last_points) {
                    Main.current_level.SetPoints(points);
                }
            }
            //прибавляем в тыквах
            if (Main.current_level.is_halloween) {
                //фиксируем число убитых тыкв
                if (pumpkins_kill > Main.current_level.GetPumpkins()) {
                    // Keeps the best pumpkin count.
                    Main.current_level.SetPumpkins(pumpkins_kill);
                }
                //прибавляем попыток в системные данные
                int _halloween_total_attempts = Level.GetTotalHalloweenAttemps();
                // The popup shows only on the 5th, 15th and 30th Google Play halloween attempts
                // without the magnet.
                _halloween_total_attempts += 1;
                Level.SetTotalHalloweenAttemps(_halloween_total_attempts);
                if (!Menu.is_magnet_pumpkins && BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
                    if (_halloween_total_attempts == 5 || _halloween_total_attempts == 15 || _halloween_total_attempts == 30) {
                        Menu.is_halloween_pack_show_popup = true;
                    }
                }
            }
            //прибавляем в транспортной миссии попытки при каждой смерти
            if (Main.current_level.is_transport) {
                // Transport attempts count every crash, and only the first finish that ever gets
                // canisters.
                if (is_finished) {
                    last_fuel_canisters = Main.current_level.GetFuelCanisters();
                    if (fuel_canister_count > last_fuel_canisters) {
                        Main.current_level.SetFuelCanisters(fuel_canister_count);
                    }
                    if (last_fuel_canisters == 0) {
                        Main.current_level.IncrementAttempts();
                    }
                } else {
                    fuel_canister_count = 0;
                    Main.current_level.IncrementAttempts();
                }
            }
            if (Main.current_level.id == 0) {
                Menu.is_show_intro_1 = is_finished && last_points == 0;
            }
            if (level_length != 0 || Main.current_level.is_survive) {
                // Distance is the furthest z, or the full level length on a finish.
                new_distance = Mathf.RoundToInt(car_real_distance);
                if (is_finished && level_length != 0) {
                    new_distance = level_length;
                }
                // The best distance is kept for survival levels and for the level's own car.
                if (Main.current_level.is_survive || is_good_car) {
                    last_distance = best_distance = Main.current_level.GetDistance();
                    if (new_distance > last_distance) {
                        Main.current_level.SetDistance(new_distance);
                        best_distance = new_distance;
                    }
                }
                if (Main.current_level.is_random_lvl && last_distance == 0) {
                    Main.current_level.CheckRandomLvlNotificatons();
                }
            }
            //чиним машинку после заезда, либо вырубаем.
            int new_car_hp = (int)Mathf.Lerp(100, Car.middle_hp, (float)new_distance / (float)level_length);
            // Car HP falls with distance, from 100 towards middle_hp at the finish line. Finishing
            // sets min_hp instead, and HP only ever goes down here.
            if (is_good_car || Main.current_car_id == (Main.I.cars.Length - 1)) {
                if (new_car_hp < last_car_hp || (is_finished && Car.min_hp < last_car_hp)) {
                    Car.SetHP(is_finished ? Car.min_hp : new_car_hp);
                }
            }
            //прибавляем счётчик достижений
            Achievement.SaveCount(1, zombies_kill);
            // Kill, flip and crash counts are added to fixed achievement ids.
            Achievement.SaveCount(3, birds_kill);
            Achievement.SaveCount(2, total_flips);
            if (is_gameover_with_crush) {
                Achievement.SaveCount(10, 1);
            }
            
            if (is_finished && Main.current_level.is_random_lvl) {
                Achievement.SaveCount(13, 1);
            }
            //прибавляем каждую попытку старта определённой миссии
            if (last_points == 0) { //только для ещё не пройденных миссий
                // && binds tighter than ||, so this means (level 1–8 with the good car) or any
                // extreme or halloween level.
                if (Main.current_level.id <= 8 && is_good_car || (Main.current_level.is_extreme || Main.current_level.is_halloween)) {
                    int attempts = Main.current_level.IncrementAttempts();
                    if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
                        if (Main.current_level.id == 1) {
                            if (!is_finished && !Main.HAS_KeyPlayersPrefs("d6")) {
                                //1 Level
                                if (attempts >= 3) {
                                    Menu.is_starter_pack = true;
                                }
                                if (attempts == 3 || attempts == 7) {
                                    Menu.is_starter_pack_show_popup = true;
                                }
                            } else {
                                Menu.is_starter_pack = false;
                            }
                        } else if (Main.current_level.id == 2 && BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
                            if (is_finished) {
                                Menu.is_promo_pack3_show = true;
                            } else if (!is_finished && attempts == 2 && !Main.HAS_KeyPlayersPrefs("d6")) {
                                Menu.is_promo_pack4_show = true;
                            }
                        } else if (Main.current_level.id == 3) {
                            if (!is_finished && !Main.HAS_KeyPlayersPrefs("d7")) {
                                //3 Level
                                if (attempts >= 2) {
                                    Menu.is_special_pack_2 = true;
                                }
                                if (attempts == 2 || attempts == 7) {
                                    Menu.is_special_pack_2_show_popup = true;
                                }
                            } else {
                                Menu.is_special_pack_2 = false;
                            }
                        }
                    }
                    //если финиширован-то даем фюль.
                    if (is_finished) {
                        // A first finish refills 30% of the global fuel.
                        if (Fuel.I != null) {
                            Fuel.I.IncreaseFuel(Mathf.RoundToInt(Fuel.fuel_max * 0.3f));
                        }
                    }
                }
            }
            if (is_finished) {
				Menu.is_load_map = true;
                //обозначение того, что первый уровень мы уже прошли
                if (last_points == 0) {
                    // The first finish records this level as the last one finished.
                    Level.last_finished = Main.current_level.id;
                }
                // Task values are saved only on three-task levels driven with the good car.
                if (Main.current_level.tasks.Length == 3 && is_good_car) {
                    Level.SetTaskValue(TaskType.ZombiesKill, zombies_kill);
                    Level.SetTaskValue(TaskType.BirdsKill, birds_kill);
                    Level.SetTaskValue(TaskType.Flips, total_flips);
                }
                // Race time in hundredths of a second, e.g. 73.45 s becomes 7345.
                race_time = Mathf.RoundToInt((finish_time - start_time) * 100f);
                // Если есть контроллер записи, то значит записываем все, после завершения
                if (ReplayController.I != null) {
                    // Reads the stored best time before any new one is saved.
                    int old_race_time = Main.current_level.GetRaceTime();
                    Main.DebugLog("Race time: " + race_time + ", old_race_time: " + old_race_time);
                    if (Main.current_level.is_playable_with_ghost && is_record_path) {
                        // Only runs longer than 60 s that beat the stored time, or have none
                        // stored, become the new ghost.
                        if (race_time / 100f > 60f) {
                            if (race_time < old_race_time || old_race_time == 0) {
                                is_save_replay = true;
                                Main.current_level.SetRaceTime(race_time);
                                Main.current_level.SetReplayPointsTEMP(points);
                                Main.current_level.SetReplayPathTEMP(ReplayController.I.GenerateJsonPath());
                                is_new_record_time_in_ghost = true;
                            }
                            if (is_play_with_ghost && ReplayController.current_replay != null) {
                                Main.DebugLog("current_replay.time: " + ReplayController.current_replay.time);
                                // A negative delta means the ghost was beaten.
                                delta_time = race_time - ReplayController.current_replay.time;
                                Main.DebugLog("Win: " + (race_time < ReplayController.current_replay.time));
                                if (delta_time < 0) {
                                    Achievement.SaveCount(7, 1);
                                }
                                Achievement.SaveCount(14, 1);
                            }
                        } else {
                            Main.DebugLogError("Very short level - not write ghost.");
                        }
                    }
                }
                //сообщение о рейтинге приложения. Перезаряжаем запрос при завершении уровня не первого.
                if (Menu.counter_rate_me != -1) {
                    // The rate prompt counter is set to 10 on a first ghost-level finish and
                    // raised by 2 otherwise.
                    if (last_points == 0 && Main.current_level.is_playable_with_ghost) {
                        Menu.counter_rate_me = 10;
                    } else {
                        Menu.counter_rate_me += 2;
                    }
                    Menu.is_already_show_rate_me = false;
                }
                //аналитика
                if (ReplayController.I != null && is_play_with_ghost && Main.current_level.is_playable_with_ghost) {
                    // Analytics report a ghost win or loss only on ghost replays.
                    Main.AnalyticsLevel(LevelStatus.Complete, points, true, delta_time < 0 ? "win" : "loss", 0);   
                } else {
                    Main.AnalyticsLevel(LevelStatus.Complete, points, false, string.Empty, 0);
                }
                if (last_points == 0) {
                    if (Main.current_level.id <= 8 && is_good_car || (Main.current_level.is_extreme || Main.current_level.is_halloween)) {
                        Main.AnalyticsLevelCompleteAttempts();
                    }
                }
                if (last_fuel_canisters == 0 && fuel_canister_count > 0 && Main.current_level.is_transport) {
                    Main.AnalyticsLevelCompleteAttempts();
                }
            } else {
                // Failure analytics report the distance share as 0–100 percent.
                float analytics_dist_perc = Mathf.Clamp((float)new_distance / (float)level_length * 100, 0f, 100f);
                if (ReplayController.I != null && is_play_with_ghost && Main.current_level.is_playable_with_ghost) {
                    Main.AnalyticsLevel(LevelStatus.Fail, points, true, "loss", (int)analytics_dist_perc);
                } else {
                    Main.AnalyticsLevel(LevelStatus.Fail, points, false, string.Empty, (int)analytics_dist_perc);
                }
            }
            //метод для отсылки результатов в сеть
            if (BridgePHP.I != null) {
                // A saved ghost waits 0.3 s before results are sent; survival sends the distance
                // instead.
                if (is_finished && is_save_replay) {
                    yield return new WaitForSeconds(0.3f);
                    BridgePHP.I.StartUser(WWW_MODE.SAVE_RESULTS, Main.current_level, points, race_time);
                } else if (Main.current_level.is_survive) {
                    BridgePHP.I.StartUser(WWW_MODE.SAVE_RESULTS, Main.current_level, new_distance);
                } else {
                    BridgePHP.I.StartUser(WWW_MODE.SAVE_RESULTS, Main.current_level);
                }
                if (BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
                    BridgePHP.I.ReportScoreAll(Main.current_level.is_survive ? best_distance : 0);
                }
            }
        }
        //обработка финиша если он и был там
        if (is_finished) {
            // Each finish type scripts accel for a while. Values above 1 get the nitro push
            // without burning fuel, and -1 brakes.
            Finish finish_script = finish_collider.GetComponent<Finish>();
            if (finish_script) {
                // анимация финиша в зависимости от его типа
                switch (finish_script.type) {
                case FinishType.tutorial:
                    // The tutorial finish pushes slow cars harder and drives for 1 s.
                    if (CurrentSpeed < 40f) {
                        accel = 1.05f;
                    } else {
                        accel = 0.5f;
                    }
                    // Если заданы объекты для активации
                    if (finish_script.obj_for_activate != null) {
                        water_splash = finish_script.obj_for_activate;
                    }
                    yield return new WaitForSeconds(1f);
                    accel = 0;
                    break;
                case FinishType.tunnel:
                    accel = 1.5f;
                    yield return new WaitForSeconds(1f);
                    CreateScreenShot();
                    accel = 0;
                    break;
                case FinishType.bunker_standart:
                    SoundScript.PlaySound(SoundScript.Beep);
                    // The bunker brakes, drives through the doors for 2 s, then brakes again.
                    accel = -1f;
                    yield return new WaitForSeconds(0.8f);
                    accel = 1.3f;
                    finish_script.OpenDoors();
                    CreateScreenShot();
                    yield return new WaitForSeconds(2f);
                    accel = -1f;
                    finish_script.CloseDoors();
                    break;
                case FinishType.forest_camp:
                    accel = 1.1f;
                    yield return new WaitForSeconds(1f);
                    CreateScreenShot();
                    break;
                case FinishType.air_balloon:
                    // The balloon finish picks a push by speed: below 30 gives 1.4, below 50 gives
                    // 1.25, below 65 gives 1, otherwise 0.9.
                    if (CurrentSpeed < 30f) {
                        accel = 1.4f;
                    } else if (CurrentSpeed < 50f) {
                        accel = 1.25f;
                    } else if (CurrentSpeed < 65) {
                        accel = 1f;
                    } else {
                        accel = 0.9f;
                    }			
                    yield return new WaitForSeconds(3f);
                    if (CurrentSpeed > 5) {
                        yield return new WaitForSeconds(1f);
                    }
                    accel = 0;
                    if (finish_script.obj_for_activate) {
                        AirBalloon air_balloon = finish_script.obj_for_activate.GetComponent<AirBalloon>();
                        if (air_balloon) {
                            air_balloon.enabled = true;
                            air_balloon.Activate();
                        }
                    } else {
                        Main.DebugLogError("Not find air_balloon.");
                    }
                    break;
                case FinishType.plane_an_72:
                    accel = 0.5f;
                    yield return new WaitForSeconds(4f);
                    break;
                case FinishType.tank:
                    accel = 1.1f;
                    yield return new WaitForSeconds(1.5f);
                    finish_script.TankFire();
                    CreateScreenShot();
                    break;
                case FinishType.barge:
                    accel = 1f;
                    yield return new WaitForSeconds(1.5f);
                    accel = 0;
                    if (finish_script.obj_for_activate) {
                        Barge barge = finish_script.obj_for_activate.GetComponent<Barge>();
                        if (barge) {
                            barge.enabled = true;
                        }
                        SoundScript.PlaySound(SoundScript.ForestShip);
                    }
                    yield return new WaitForSeconds(1f);
                    break;
                case FinishType.mi6:
                    accel = 1;
                    yield return new WaitForSeconds((CurrentSpeed < 20f) ? 3f : 1.5f);
                    accel = 0;
                    if (finish_script.obj_for_activate) {
                        Helicopter helicopter = finish_script.obj_for_activate.GetComponent<Helicopter>();
                        if (helicopter) {
                            helicopter.enabled = true;
                        }
                    }
                    yield return new WaitForSeconds(1f);
                    break;
                case FinishType.space_rocket:
                    // The rocket finish pulls the camera back 4.5 further, fades the sounds and
                    // hides the HUD, then waits 12.4 s.
                    additional_finish_max_dist = 4.5f;
                    accel = 1;
                    if (myaudio.isPlaying) {
                        StartCoroutine(Main.I.FadeAudio(myaudio, 1f, Fade.Out));
                    }
                    if (SoundScript.RaceMusic.isPlaying) {
                        StartCoroutine(Main.I.FadeAudio(SoundScript.RaceMusic, 1f, Fade.Out));
                    }
                    SoundScript.PlaySound(SoundScript.FinalScene);
                    yield return new WaitForSeconds(1.2f);
                    CreateScreenShot();
                    yield return new WaitForSeconds(1f);
                    accel = 0;
                    if (finish_script.obj_for_activate) {
                        camtrans.gameObject.SetActive(false);
                        SpaceRocket rocket = finish_script.obj_for_activate.GetComponent<SpaceRocket>();
                        if (rocket) {
                            rocket.enabled = true;
                        }
                    }
                    if (Menu.I != null) {
                        Menu.I.w_gameplay.Hide();
                    }
                    yield return new WaitForSeconds(12.4f);
                    break;
                case FinishType.forest_water:
                    // The forest water finish drives for a time that shrinks with speed: 0.7 s
                    // above 50, 1 s above 35, 2 s otherwise.
                    accel = 1.01f;
                    Main.DebugLog(CurrentSpeed + " = " + accel);
                    float wait_sec = 0f;
                    if (CurrentSpeed > 50f) {
                        wait_sec = 0.7f;
                    } else if (CurrentSpeed > 35f) {
                        wait_sec = 1f;
                    } else {
                        wait_sec = 2f;
                    }
                    yield return new WaitForSeconds(wait_sec);
                    accel = 0f;
                    break;
                case FinishType.transport_mode:
                    // The transport finish rolls for 5 s and stops for 3 s.
                    accel = 0.8f;
                    yield return new WaitForSeconds(5f);
                    accel = 0;
                    yield return new WaitForSeconds(3f);
                    break;
                }
            }
        }
        //показ окна результатов
        float waiting_first = is_finished ? 1.2f : 0.0f;
        // Finished runs wait 1.2 + 1.5 s, crashes 0 + 2 s, and runs with a revive on offer show
        // results at once.
        float waiting_second = is_finished ? 1.5f : (is_revive_available ? 0 : 2);
        if (waiting_first > 0) {
            yield return new WaitForSeconds(waiting_first);
        }
        if (myaudio.isPlaying) {
            StartCoroutine(Main.I.FadeAudio(myaudio, 1f, Fade.Out));
        }
        if (SoundScript.RaceMusic.isPlaying) {
            StartCoroutine(Main.I.FadeAudio(SoundScript.RaceMusic, 2f, Fade.Out));
        }
        // The screenshot is taken before the wait, while the end state is on screen.
        CreateScreenShot();
        yield return new WaitForSeconds(waiting_second);
        // Hints are cleared so they do not cover the results.
        ClearHints();
        is_show_results_window = true;
        if (Menu.I != null && Main.current_level != null) {
            if (Fuel.I != null) {
                Fuel.I.enabled = true; //включаем счётчик топлива
            }
            //show window
            if ((is_finished && Main.current_level.id == 0) || Fuel.GetGlobalFuel() <= 0 || (Main.current_level.is_random_lvl && is_finished)) {
                // Restart is hidden after a level 0 finish, without global fuel, or after a
                // random-level finish.
                Menu.I.restart_button.SetActive(false);
            } else {
                Menu.I.restart_button.SetActive(true);
            }
            // Ghost results show the time difference and both names.
            if (is_finished && is_play_with_ghost) {
                SetDeltaTimeLabel(delta_time);
                Menu.I.complete_title_label.text = delta_time < 0 ? Translate.I.DoTranslate("WIN") : Translate.I.DoTranslate("LOSS");
                if (ReplayController.current_replay != null) {
                    Menu.I.play_with_ghost_block.SetActive(true);
                    string nicknames = BridgePHP.player.name + " <color=#EEBAB4FF>vs</color> " + "\n" + ReplayController.current_replay.name;
                    Menu.I.ghost_players_nicknames.text = nicknames;
                }
                else {
                    Menu.I.play_with_ghost_block.SetActive(false);
                }
            } else {
                Menu.I.complete_delta_time_label.gameObject.SetActive(false);
                Menu.I.complete_title_label.text = Translate.I.DoTranslate("RESULTS");
                Menu.I.play_with_ghost_block.SetActive(false);
            }
            // Share of the track reached; survival levels show no bar.
            float progress_dist_value = (float)new_distance / (float)level_length;
            if (Main.current_level.is_survive) {
                progress_dist_value = 0f;    
            } 
            Vector3 dist_scale = Menu.I.complete_distance_progress.localScale;
            dist_scale.x = Menu.complete_distance_progress_scale * progress_dist_value;
            Menu.I.complete_distance_progress.localScale = dist_scale;
            // The previous best marker shows only for a partial earlier best on non-survival
            // levels.
            if (last_distance != 0 && last_distance != level_length && !Main.current_level.is_survive) {
                float last_dist_value = (float)last_distance / (float)level_length;
                Vector3 last_dist_pos = Menu.I.complete_distance_last_progress.localPosition;
                last_dist_pos.x = Mathf.Lerp(Menu.complete_distance_last_progress_start_pos, Menu.complete_distance_last_progress_end_pos, last_dist_value);
                Menu.I.complete_distance_last_progress.localPosition = last_dist_pos;
                Menu.I.complete_distance_last_progress.gameObject.SetActive(true);
            } else {
                Menu.I.complete_distance_last_progress.gameObject.SetActive(false);
            }
            Menu.I.complete_hp_block.gameObject.SetActive(false);
            // Shows the HP from before this run.
            Menu.I.complete_hp_value.text = last_car_hp + "%";
            Color hp_final_color = Color.Lerp(Color.red, Menu.I.shop_item_green, last_car_hp / 100f);
            Menu.I.complete_hp_value.color = hp_final_color;
            float progress_dist_value_perc = Mathf.Clamp(progress_dist_value * 100f, 0f, 100f);
            Menu.I.complete_points_label.text = points.ToString();
            Menu.I.complete_coins_label.text = "0";
            Menu.I.complete_coins_doubler_icon.SetActive(Menu.is_coins_doubler);
            // Without a finish, distance shows dashes.
            Menu.I.complete_distance_label.text = level_length != 0 ? string.Format("{0:0.00} %", progress_dist_value_perc) : "- - -";
            Menu.I.complete_kill_zombies_label.text = zombies_kill + (Main.current_level.is_survive ? string.Empty : "/" + count_all_zombie_on_level);
            // Time shows minutes and seconds with hundredths: 7345 gives 1:13.45.
            Menu.I.complete_time_label.text = race_time == 0 ? "- - -" : String.Format("{0}:{1:00.00}", (int)(race_time / 100) / 60, (race_time / 100f) % 60);
            Menu.I.coins_rewarded_label.gameObject.SetActive(false);
            if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE|| BridgePHP.sn == SN_PLATFORM.AMAZON) {
                // The rewarded offer is 20% of the coins rounded to 5: 480 gives 96, which becomes
                // 95.
                Menu.coins_rewarded = (int)(Mathf.Round((final_coins * 0.2f) / 5) * 5);
                // Offered only without the doubler, outside level 0, for at least 10 coins, and
                // with a reward available.
                if (!Menu.is_coins_doubler && Main.current_level.id != 0 && Menu.coins_rewarded >= 10 && Menu.I.adv_contoller.IsRewardAvailable()) {
                    Menu.I.coins_rewarded_label.gameObject.SetActive(true);
                    Menu.I.CoinsRewardSetLabel();
                }          
            }
            if (!is_multiplayer) {
                // Standard levels show the default block; survival and halloween show a rating
                // block except on Steam, and certain platforms skip it.
                Menu.I.complete_default_block.SetActive((!Main.current_level.is_survive && !Main.current_level.is_halloween) || ((Main.current_level.is_halloween || Main.current_level.is_survive) && BridgePHP.sn == SN_PLATFORM.PC_STEAM));
                Menu.I.complete_surv_rating_block.SetActive(((Main.current_level.is_survive || Main.current_level.is_halloween) && (BridgePHP.sn != SN_PLATFORM.PREMIUM_NO_WWW && BridgePHP.sn != SN_PLATFORM.WEBGL_PORTALS)) && BridgePHP.sn != SN_PLATFORM.PC_STEAM);
                Menu.I.complete_multiplayer.SetActive(false);
            }
            if (Main.current_level.is_survive) {
                Menu.I.complete_surv_distance_label.text = "<color=#D9421EFF>" + new_distance + " " + Translate.I.DoTranslate("METR") + "." + "</color>" + " <color=#A65E1DFF>(" + Translate.I.DoTranslate("BEST").ToLower() + ": " + (new_distance > last_distance ? new_distance : last_distance) + " " + Translate.I.DoTranslate("METR") + ".)" + "</color>";
                Menu.I.complete_surv_distance_icon_block.SetActive(true);
                Menu.I.complete_time_icon_block.SetActive(false);
                Menu.I.pumpkin_icon_block.SetActive(false);
                Menu.I.transport_icon_block.SetActive(false);
            } else if (Main.current_level.is_halloween) {
                Menu.I.pumpkin_label.text = pumpkins_kill + "/" + Main.current_level.GetPumkinsMAX();
                Menu.I.pumpkin_icon_block.SetActive(true);
                Menu.I.complete_surv_distance_icon_block.SetActive(false);
                Menu.I.complete_time_icon_block.SetActive(false);
                Menu.I.transport_icon_block.SetActive(false);
            } else if (Main.current_level.is_transport) {
                Menu.I.fuel_canister_label.text = fuel_canister_count + "/" + fuel_canister_count_max;
                Menu.I.transport_icon_block.SetActive(true);
                Menu.I.pumpkin_icon_block.SetActive(false);
                Menu.I.complete_surv_distance_icon_block.SetActive(false);
                Menu.I.complete_time_icon_block.SetActive(false);
            }
            else {
                Menu.I.complete_time_icon_block.SetActive(true);
                Menu.I.complete_surv_distance_icon_block.SetActive(false);
                Menu.I.pumpkin_icon_block.SetActive(false);
                Menu.I.transport_icon_block.SetActive(false);
            }
            //обновляем список достижений
            Menu.I.UpdateAchievements();
            //обновляем параметры уровня
            Main.current_level.UpdateParams();
            // Stars show only for finished levels with more than one task.
            Menu.I.complete_stars_block.SetActive(is_finished && Main.current_level.tasks.Length > 1);
            // The complete stamp needs a finish, except in multiplayer or on halloween levels.
            // Transport levels need at least one canister; with none the failed stamp shows.
            Menu.I.mission_complete_stamp.gameObject.SetActive(is_finished && !is_multiplayer && !Main.current_level.is_halloween && !Main.current_level.is_transport || (is_finished && Main.current_level.is_transport && fuel_canister_count >= 1));
            Menu.I.mission_failed_stamp.SetActive(Main.current_level.is_transport && fuel_canister_count == 0);
            //новый рекорд
            bool is_new_record = false;
            // A record is a longer survival distance, better points with the good car on a fixed
            // level, or a new ghost time.
            if (Main.current_level.is_survive && new_distance > last_distance) {
                is_new_record = true;
            } else if (is_finished && is_good_car && points > last_points && !Main.current_level.is_random_lvl) {
                is_new_record = true;
            } else if (is_new_record_time_in_ghost) {
                is_new_record = true;
            }
            // Stamp, the recommended car block and video sharing are set before the window opens.
            Menu.I.new_record_stamp.gameObject.SetActive(is_new_record);
            //рекомендация по тачке
            if (!is_finished && Main.current_level.id > 0 && Main.current_level.id <= 8 && !is_good_car && Main.I.cars.Length >= Main.current_level.id) { //exclude losses in car selector
                // Shown after a failed run on levels 1–8 with another car; it names car level id -
                // 1.
                Menu.I.recommended_car_block.SetActive(true);
                Menu.I.recommended_car_name.text = Main.I.cars[Main.current_level.id - 1].name;
            } else {
                Menu.I.recommended_car_block.SetActive(false);
            }
            //видео
            if (Menu.I.capture_video_share != null) {
                Menu.I.capture_video_share.SetActive(false);
            }
            Menu.I.complete_screenshot_block.SetActive(false);
            Menu.I.complete_main_block.SetActive(true);
            // The window opens with all labels set; HP and coins then animate in.
            Menu.I.w_complete.Show(false);
            Menu.I.adv_contoller.AdMobShow();
            if (Screenshoter.I != null) {
                Screenshoter.I.complete_screenshot_renderer.gameObject.SetActive(false);
                if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
                    Screenshoter.I.ShowInCompleteSmallPreview();
                } 
            }
            // HP and coins animate after the window opens.
            StartCoroutine(ShowHP(Menu.I.complete_hp_block));
            Menu.I.complete_hp_block.gameObject.SetActive(true);
            StartCoroutine(CountStatsAndStopVideo(Menu.I.complete_coins_label, final_coins));
        }
    }
    private void SetDeltaTimeLabel(int _detla_time) {
        // Shows the absolute delta with a sign: -250 gives (-0:02.50) in green, +250 in red.
        Menu.I.complete_delta_time_label.text = (_detla_time < 0 ? "(-" : "(+") + String.Format("{0}:{1:00.00})", (int)(Mathf.Sign(_detla_time) * _detla_time / 100) / 60, (Mathf.Sign(_detla_time) * _detla_time / 100f) % 60);
        Menu.I.complete_delta_time_label.color = _detla_time < 0 ? Menu.I.color_green_text : Menu.I.color_red_bright_text;
        Menu.I.complete_delta_time_label.gameObject.SetActive(true);
    }
    private void CreateScreenShot() {
        // Screenshots are taken only on the two mobile stores, and once per race.
        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
            if (Screenshoter.I != null && !Screenshoter.is_already_screenshoted_in_race) {
                StartCoroutine(Screenshoter.I.Create());
            }
        }
    }
    private IEnumerator ShowHP(Transform tr) {
        // Pops the HP block after 0.6 s.
        yield return new WaitForSeconds(0.6f);
        tr.localScale = new Vector3(Menu.I.complete_hp_block_start_local_scale_x, Menu.I.complete_hp_block_start_local_scale_x, 1f);
        tr.gameObject.SetActive(true);
        float start_scale = tr.localScale.x;
        float _time = 0f;
        // _time grows at twice the frame time, so the loop lasts about 0.55 s. It overshoots to
        // 1.3× during the first 0.1 s and then settles.
        while (_time < 1.1f) {
            float scale = Mathf.Lerp(tr.localScale.x, _time < 0.2f ? start_scale * 1.3f : start_scale, Time.deltaTime * 10f);
            tr.localScale = new Vector3(scale, scale, 1f);
            _time += Time.deltaTime * 2f;
            yield return null;
        }
    }
    private IEnumerator CountStatsAndStopVideo(TextMesh tm, int value) {
        // Waits 1.2 s, then counts the coins up from 0 over about 0.55 s.
        yield return new WaitForSeconds(1.2f);
        float _time = 0f;
        while (_time < 1.1f) {
            // Lerp clamps t to 1, so the label reaches the full value once _time passes 1.
            tm.text = ((int)Mathf.Lerp(0f, value, _time)).ToString();
            _time += Time.deltaTime * 2f;
            yield return null;
        }
    }
    public void Restart(bool is_use_fuel) {
        // All race sounds stop before the scene reloads.
        myaudio.Stop();
        if (nitro_propeller != null) {
            SoundScript.Nitro2.Pause();
        } else {
            SoundScript.Nitro1.Pause();
        }
        SoundScript.RaceMusic.Stop();
        if (SoundScript.FinalScene.isPlaying) {
            SoundScript.FinalScene.Stop();
        }
        if (Menu.I != null) {
            if (!Application.isEditor && !TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
                TouchSense.instance.stopPlayingBuiltinEffect();
            }
            Menu.I.adv_contoller.AdMobHide();
            // The race is reset and time resumed before the reload; using fuel takes a global fuel
            // unit.
            is_started = false;
            Menu.I.ResumePause(false);
            //останавливаем банер анимацию капли
            if (Screenshoter.I != null) {
                Screenshoter.I.StopAnimateElement();
            }
            if (is_use_fuel && Fuel.I != null) {
                Fuel.I.DecreaseGlobalFuel();
            }
            Main.DebugLog("Stop " + Time.time);
            // Reloads the current scene by name, and Start then resets the race.
            Main.LoadLevel(SceneManager.GetActiveScene().name, false);
        } else {
            Main.LoadLevel(SceneManager.GetActiveScene().name, false);
        }
    }
    private void OnTriggerEnter(Collider other) {
        // The same collider is handled only once in a row; others are also disabled below.
        if (last_trigger_collider == other) return;
        Transform _trans = other.gameObject.transform;
        // The finish trigger counts only before game over. On random, extreme and halloween levels
        // it also acts as a checkpoint.
        if (!is_gameover && other == finish_collider && !is_finished) {
            is_finished = true;
            if (Main.current_level != null) {
                if (Main.current_level.is_random_lvl || Main.current_level.is_extreme || Main.current_level.is_halloween) {
                    CheckPoint(other.gameObject, false);
                }
            }
            StartCoroutine(Finish());
        } else {
            // Every other trigger is switched off before it is handled, so it fires once.
            other.enabled = false;
            last_trigger_collider = other;
            switch (other.gameObject.tag) {
            case "barrel":
            case "barrel_throw":
            case "barrel_big":
            case "barrel_with_corpses":
                KillBarrel(DamageType.Melee, other.gameObject, _trans);
                break;
            case "zombie":
                KillZombie(DamageType.Melee, other.gameObject);
                break;
            case "wood_box_pack":
                KillWoodenBox(other.gameObject, _trans);
                break;
            case "wood_barier":
                KillWoodenBarrier(other.gameObject);
                break;
            case "bird_spawn":
                SpawnBird(other.gameObject);
                break;
            case "bird":
                KillBird(other.gameObject);
                break;
            case "yama":
                // A pit ends the run as a crash; its collider component is removed.
                Destroy(other);
                if (!is_gameover) {
                    SoundScript.PlayVoice(SoundScript.Crush2Voice);
                    ShowHint(Translate.I.DoTranslate("CRASH_2"), HintType.big, false, true);
                    is_gameover_with_crush = true;
                    StartCoroutine(Finish());
                    CarDamage(100);
                }
                break;
            case "finish_stop":
                // finish_stop brakes the car only after the finish.
                if (is_finished) {
                    accel = -1f;
                }
                break;
            case "tramplin_crush":
                // A ramp that crumbles when the car runs over it.
                other.GetComponent<Tramplin>().StartCrush();
                Destroy(other);
                break;
            case "bomb":
                // Bombs always destroy the car; their accessor decides if a revive is offered.
                KillBomb(other.gameObject, _trans.position, true);
                break;
            case "snow_man":
                KillSnowMan(DamageType.Melee, other.gameObject);
                break;
            case "bus":
                KillBus(other.gameObject);
                break;
            case "tramplin_barrel":
                KillTramplinBarrel(DamageType.Melee, other.gameObject, _trans);
                break;
            case "checkpoint_endless":
                if (!is_gameover) {
                    CheckPoint(other.gameObject, true);
                }
                break;
            case "water_tutorial":
                SoundScript.PlaySound(SoundScript.WaterSplash);
                //вылетаем в воду в 1-й миссии
                if (water_splash == null) {
                    // The splash object comes from the finish script when the finish did not set
                    // it.
                    Finish finish_script = finish_collider.GetComponent<Finish>();
                    water_splash = finish_script.obj_for_activate;
                }
                if (water_splash != null) {
                    water_splash.transform.position = new Vector3(mytrans.position.x, _trans.position.y, mytrans.position.z);
                    water_splash.SetActive(true);
                }
                if (!is_gameover) {
                    // The run ends without DestroyWheels, so no revive is offered; isShake stays
                    // true and the camera stays put.
                    isShake = true;
                    StartCoroutine(Finish());
                    CarDamage(10000);
                    //Отключаем затухающий дым
                    if (smoke_damage_low_hp != null) {
                        smoke_damage_low_hp.SetActive(false);
                    }
                }
                // Heavy drag slows the car in water; armor stops spinning.
                rig.drag = 10f;
                armor_rotate = null;
                break;
            case "tramplin_jumper":
                // The jumper boosts only while wheel 0 is in the air: vertical speed is cleared,
                // then 12 m/s is added upwards.
                if (!wheels[0].floorcontact) {
                    TramplinJumper _tj = other.GetComponent<TramplinJumper>();
                    if (_tj != null) {
                        _tj.Activate();
                        rig.velocity = new Vector3(rig.velocity.x, 0, rig.velocity.z);
                        rig.AddForce(Vector3.up * 12f, ForceMode.VelocityChange);
                        ShowExplosion(ObjectPullType.Expl_Plus_Small, _tj.expl_pivot_1.position, Quaternion.Euler(0f, 100f, 0f));
                        ShowExplosion(ObjectPullType.Expl_Plus_Small, _tj.expl_pivot_2.position, Quaternion.Euler(0f, 100f, 0f));
                        SoundScript.PlaySound(SoundScript.Explosion);
                    }
                }
                break;
            case "tramplin_circle":
                TramplinCircle _tc = other.GetComponent<TramplinCircle>();
                if (_tc != null) {
                    // Loops reset the flip state, so going round does not count as a flip.
                    _tc.Activate();
                    flip_step = FlipType.None;
                    flips_temp = 0;
                }
                break;
            case "pumpkin":
                KillPumpkin(_trans);
                break;
            case "bat":
                KillBat(DamageType.Fire, other.gameObject, _trans);
                break;
            }
        }
    }
    private void OnCollisionStay(Collision collision) {
        int _collision_layer = collision.gameObject.layer;
        // A roof hit on layer-15 ground is a crash: the car is more than 140° from forward, and
        // the contact point lies above the car's origin.
        if (_collision_layer == 15 && angle_forward > 140f && collision.contacts.Length > 0) { 
            ContactPoint contact = collision.contacts[0];
            if (mytrans.InverseTransformPoint(contact.point).y > 0f && angle_forward > 100f) {
                DestroyWheels(false);
            }
        }
        CheckCollision(collision);
    }
	private void OnCollisionEnter(Collision collision) {
        int _collision_layer = collision.gameObject.layer;
        // Layer 15 checks for roof crashes. Layer 14 ice crystals hit once per crystal, using the
        // crystal's parent as its identity.
        if (_collision_layer == 15) {
            if (angle_forward > 140f && collision.contacts.Length > 0) { 
                ContactPoint contact = collision.contacts[0];
                Vector3 _point = mytrans.InverseTransformPoint(contact.point);
                if (_point.y > 0f && angle_forward > 100f) {
                    DestroyWheels(false);
                }
            }
        } else if (_collision_layer == 14) {
            if (collision.gameObject.tag == "ice_crystal") {
                Transform _curr_trans = collision.transform.parent;
                if (IceCrystal.last_crystal != _curr_trans) {
                    KillIceCrystal(DamageType.Melee, null);
                    IceCrystal.last_crystal = _curr_trans;
                }
            }
        }
		CheckCollision(collision);
	}
	private void CheckCollision(Collision collision) {
        // Only in the air after the start: not when wheels 0 and 2 both touch, and not after a
        // crash.
        if (!is_started || is_destroyed_wheels || (wheels[0].floorcontact && wheels[2].floorcontact)) return; //проверяем только в полёте после старта
		string _tag = collision.gameObject.tag;
		switch (_tag) {
            case "barrel":
                if (collision.contacts.Length > 0) { 
                    ContactPoint contact = collision.contacts[0];
                    Vector3 _point = mytrans.InverseTransformPoint(contact.point);
                    // The hit must be low and near the car's middle: local y below 0.3 and z
                    // within ±0.8.
                    if (_point.y < 0.3f && _point.z < 0.8f && _point.z > -0.8f) {
                        KillBarrel(DamageType.DynamicObject, collision.gameObject, collision.transform);
                    }
                }
                break;
            case "barrel_big":
                // Big barrels break on any airborne contact.
                KillBarrel(DamageType.DynamicObject, collision.gameObject, collision.transform);
                CarDamage(10);
                break;
            case "wood_box":
                //разбиваем и удаляем из памяти объект
                if (collision.contacts.Length > 0) { 
                    // Wooden boxes break with smoke; metal boxes simply disappear.
                    ContactPoint contact = collision.contacts[0];
                    Vector3 _point = mytrans.InverseTransformPoint(contact.point);
                    if (_point.y < 0.3f && _point.z < 0.8f && _point.z > -0.8f) {
                        Transform impact_trans = collision.transform;
                        Instantiate(Main.I.wood_box_smoke, impact_trans.position, Quaternion.Euler(270f, 0f, 0f));
                        Destroy(collision.gameObject);
                    }
                }
                break;
            case "metal_box":
                //только удаляем.
                if (collision.contacts.Length > 0) { 
                    ContactPoint contact = collision.contacts[0];
                    Vector3 _point = mytrans.InverseTransformPoint(contact.point);
                    if (_point.y < 0.3f && _point.z < 0.8f && _point.z > -0.8f) {
                        Destroy(collision.gameObject);
                    }
                }
                break;
		}
	}
    public void KillZombie(DamageType damage_type, GameObject obj) {
        // Needs an accessor with a zombie; otherwise it logs an error and returns.
        if (obj == null) return;
		ZombiePartsAccessor _zpa = obj.GetComponent<ZombiePartsAccessor>();
        if (_zpa == null || _zpa.zombie == null) {
            Main.DebugLogError("Ошибка с зомби. Нужен accessor и accessor.zombie!");
            return;
        }
        ZombieType _zt = _zpa.zombie.type;
        // A shot tank loses one health per hit until its last point.
        if (damage_type == DamageType.Fire && _zt == ZombieType.tank && _zpa.zombie.health > 1) {
            ShowBlood(true, damage_type, _zpa.zombie.ztr.position + _zpa.blood_delta_pos);
            _zpa.barrel_fire.SetActive(true);
            _zpa.zombie.health--;
            return;
        }
        float current_speed = CurrentSpeed;
        int cost = 0, dmg = 0;
        // Cost with bonus 5: crawl 5, walk 5, run 10, barrel 10, fat 15, tank 25. dmg feeds
        // CarDamage.
        switch (_zt) {
        case ZombieType.crawl:
            cost += cost_zombie_bonus;
            dmg = 3;
            break;
        case ZombieType.walk:
            cost += cost_zombie_bonus;
            dmg = 5;
            break;
        case ZombieType.run:
            cost += (cost_zombie_bonus * 2);
            dmg = 10;
            break;
        case ZombieType.with_barrel:
            cost += (cost_zombie_bonus * 2);
            dmg = 5;
            break;
        case ZombieType.fat:
            cost += (cost_zombie_bonus * 3);
            dmg = 15;
            break;
        case ZombieType.tank:
            cost += (cost_zombie_bonus * 5);
            break;
        }
        // Shooting a barrel zombie sets off its barrel; shooting the tank on its last health plays
        // its death.
        if (damage_type == DamageType.Fire) {
            if (_zt == ZombieType.with_barrel) {
                if (_zpa.zombie.barrel_trans != null) {
                    ShowExplosion(ObjectPullType.Expl_Fast_Small, _zpa.zombie.barrel_trans.position, Quaternion.Euler(0f, -50f, 0f));
                    SoundScript.PlaySound(SoundScript.Explosion);
                }
            } else if (_zt == ZombieType.tank) {
                _zpa.zombie.ZombieTankDeath();
            }
        } else if (damage_type == DamageType.Melee) {
            // Melee kills run zombie sound, blood, impulse and the speed, stunt and combo bonuses.
            if (!is_show_results_window) {
				SoundScript.PlayZombieRandom();
            }
            if (blood_particle != null) {
                blood_particle.Play(); 
            }
            if (_zt == ZombieType.tank) {
                _zpa.zombie.ZombieTankDeath();
            } else {
                CarDamage(dmg);
                // Below 90% of max speed a zombie slows the car. With armor, only zombies flagged
                // always_impulse push.
                if (current_speed < max_speed * 0.9f) {
                    float _impulse = _zpa.zombie.impulse;
                    if (_zpa.zombie.always_impulse || !is_armor) {
                        Impulse(_impulse, _zpa.zombie.always_impulse ? _impulse : _impulse / 2f);   
                    }
                }
                //бонус за высокую скорость
                if (current_speed > splatter_bonus_speed && Time.time > splatter_bonus_last_time) {
                    // Splatter bonus: +5 above splatter_bonus_speed, at most every 8 s.
                    cost += cost_zombie_bonus;
                    SoundScript.PlayVoice(SoundScript.SplatterBonusVoice);
                    splatter_bonus_last_time = Time.time + 8f;
                    ShowHint(Translate.I.DoTranslate("SPLATTER_BONUS"), HintType.standart, false, true);
                    //mini blood in center
                    if (Main.GraphicsQuality != GFX.LITE) {
                        ShowHint(string.Empty, HintType.blood, false);
                    }
                }
                RaycastHit hit;
                Vector3 _end_raycast = mytrans.position;
                // An airborne hit while the car is more than stuntman_distanse above layer-15
                // ground is a stunt. Crawling zombies need 0.1 less.
                if (!is_destroyed_wheels && !wheels[0].floorcontact && !wheels[2].floorcontact && Physics.Raycast(_end_raycast, -Vector3.up, out hit, 5f, (1 << 15))) {
                    if (hit.distance > stuntman_distanse - (_zt == ZombieType.crawl ? 0.1f : 0)) {
                        // A stunt within 0.5 s of the last grows the chain. The third in a row
                        // adds 15.
                        if (Time.time - stuntman_last_time < 0.5f) {
                            stuntman_count++;
                            ShowHint(Translate.I.DoTranslate("EXTRA_STYLE_BONUS") + " (x" + stuntman_count + ")", HintType.standart, true);
                        } else { 
                            stuntman_count = 1;
                            ShowHint(Translate.I.DoTranslate("EXTRA_STYLE_BONUS"), HintType.standart, false);
                        }
                        cost += (cost_zombie_bonus * stuntman_count);
                        stuntman_last_time = Time.time;
                    }
                }
                //Даём бонусы за комбо
                cost += ZombieCombo();
            }
		} else if (damage_type == DamageType.DynamicObject) {
            // Zombies hit by thrown objects pay combo plus the base bonus; the voice plays at most
            // every 18 s.
            cost += ZombieCombo();
            cost += cost_zombie_bonus;
            if (Time.time > extra_style_last_time && SoundScript.PlayVoice(SoundScript.ExtraStyleVoice)) {
                extra_style_last_time = Time.time + 18f;
            }
            ShowHint(Translate.I.DoTranslate("EXTRA_STYLE_BONUS_2"), HintType.standart, false);
            if (!is_finished) {
                SoundScript.PlaySound(SoundScript.ZombieBloodSfx);
            }
		}
        // Kills after game over still show effects but add no count or coins.
        if (!is_gameover) {
            zombies_kill++;
            AddCoins(cost, false);
        }
        ShowBlood(_zt != ZombieType.tank, damage_type, _zpa.zombie.ztr.position + _zpa.blood_delta_pos);
        // разлёт частей в камеру
        bool is_explosion_to_camera = false;
        // && binds tighter than ||, so parts fly at the camera for fast grounded melee kills, or
        // for any tank kill.
        if (damage_type == DamageType.Melee && current_speed > 25f && !is_destroyed_wheels && wheels[0].floorcontact || _zt == ZombieType.tank) {
            is_explosion_to_camera = true;
        }
        SpawnZombieParts(_zpa, is_explosion_to_camera);
        // The root object is destroyed when set, so the whole zombie goes.
        if (_zpa.root_obj) {
            Destroy(_zpa.root_obj);
        } else {
            Destroy(obj);
        }
	}
    private int ZombieCombo() {
        int multypl_combo_value = 0;
        // The 1 s window is set on the first hit only; later hits inside it do not extend it.
        if (zombie_combo == 0) { //сбрасываем таймер комбо при первом ударе
            zombie_kill_last_time = Time.time + 1f;
        }
        // Hits inside the window grow the combo.
        if (zombie_kill_last_time > Time.time) {
            zombie_combo++;
        } else {
            if (zombie_combo != 0) {
                // The first hit after the window pays floor(combo/2) × 5 and resets: a combo of 5
                // pays 10. That hit starts no new combo itself.
                multypl_combo_value = (int)(zombie_combo / 2f) * cost_zombie_bonus;
            }
            zombie_combo = 0;
        }
        // The hint replays at 2 and only updates its text after that.
        bool is_animated = zombie_combo == 2 ? true: false;
        if (zombie_combo >= 2) {
            ShowHint(Translate.I.DoTranslate("COMBO") + " (x" + zombie_combo + ")", HintType.combo, true, is_animated);
        }
        // A combo of 5 gives the great combo hint; its voice plays at most every 25 s.
        if (zombie_combo == 5) {
            if (Time.time > super_combo_last_time && SoundScript.PlayVoice(SoundScript.ComboVoice)) {
                super_combo_last_time = Time.time + 25f;
            }
            ShowHint(Translate.I.DoTranslate("GREAT_COMBO"), HintType.big_top, false);
        }
        return multypl_combo_value;
    }
    //Показ взрывов и обломков
    private void ActivateSelfEffect(GameObject obj, Vector3 pos, Quaternion rot) {
        // The object's DynamicAccessor decides the explosion, the freed parts and what is
        // destroyed. Without one, only a small explosion plays.
        DynamicAccessor _da = obj.GetComponent<DynamicAccessor>();
        if (_da != null) {
            // The explosion plays at pos plus the accessor's offset.
            if (_da.obj_type != ObjectPullType.None) {
                ShowExplosion(_da.obj_type, pos + _da.obj_type_delta_pos, rot);
            }
            // The effect transform is detached and turned to rot unless rot is identity.
            if (_da.trans != null) {
                _da.trans.parent = null;
                if (rot != Quaternion.identity) {
                    _da.trans.rotation = rot;
                }
            }
            if (_da.obj != null) {
                _da.obj.SetActive(true);
            }
            // Each part gets 10000–15000 × force at pos with radius 100. Parts are unparented only
            // when no extra object is destroyed.
            foreach (Rigidbody _rig in _da.rigs) {
                if (_rig) {
                    _rig.AddExplosionForce(UnityEngine.Random.Range(10000f * _da.force, 15000f * _da.force), pos, 100f);
                    if (_da.destroy_additional_obj == null) {
                        _rig.transform.parent = null;
                    }
                }
            }
            if (_da.destroy_additional_obj != null) {
                Destroy(_da.destroy_additional_obj);
            }
            // The object removes itself only when flagged.
            if (_da.is_destroy_self) {
                Destroy(obj);
            }
        } else {
            ShowExplosion(ObjectPullType.Expl_Fast_Small, pos, Quaternion.Euler(0,-50,0));
        }
    }
    public void KillBarrel(DamageType damage_type, GameObject obj, Transform tr) {
        // tr may differ from obj's transform, e.g. for ramp barrels.
        Vector3 _pos = tr.position;
        // Barrels with corpses stay in the scene after bursting and only lose their collider.
        bool is_barrel_corps = obj.tag == "barrel_with_corpses";
        if (is_barrel_corps) {
            ZombieParts _zp = obj.GetComponent<ZombieParts>();
            if (_zp) {
                _zp.isTimerDestroy = true;
            }
        }
        // A shot barrel always explodes.
        if (damage_type == DamageType.Fire) {
            ActivateSelfEffect(obj, _pos, Quaternion.Euler(0f, -50f, 0f));
            SoundScript.PlaySound(SoundScript.Explosion);
            VibroExplosion();
            if (!is_barrel_corps) {
                Destroy(obj);
            } else { //если очаг заражения - то только отключаем коллайдер
                obj.GetComponent<Collider>().enabled = false;
            }
        } else {
            if (damage_type == DamageType.Melee) {
                // Thrown barrels always explode on contact, shake the camera and slow the car.
                if (obj.tag == "barrel_throw") {
                    ActivateSelfEffect(obj, _pos, Quaternion.Euler(0f, 100f, 0f));
                    SoundScript.PlaySound(SoundScript.Explosion);
                    StartCoroutine("CameraShake");
                    VibroExplosion();
                    Destroy(obj);
                    Impulse(0.5f, 0.3f);
                    CarDamage(10);
                    return;
                }
                //обычная бочка ИЛИ очаг заражения
                if (obj.tag != "barrel_big") {
					// Other barrels slow the car: 0.5 (0.3 with armor) for normal ones, 0.7 (0.45)
					// for big ones.
					Impulse(0.5f, 0.3f); //слабо толкаем
                } else {
					Impulse(0.7f, 0.45f); //сильно толкаем
				}
                if (!is_barrel_corps) {
                    CarDamage(10);     
                }
				//бочка взрывается с бронёй на скорости больше 35, большая бочка - на скорости больше 10
				if (is_armor && CurrentSpeed > 35f || obj.tag == "barrel_big" && CurrentSpeed > 10) {
					// An armored car above 35 km/h, or any car above 10 km/h into a big barrel,
					// makes the barrel explode.
					if (is_barrel_corps) {
                        CarDamage(10);
                    }
					ActivateSelfEffect(obj, _pos, Quaternion.Euler(0f, 100f, 0f));
					SoundScript.PlaySound(SoundScript.Explosion);
					StartCoroutine("CameraShake");
					VibroExplosion();
					Destroy(obj);
				}
                return;
            }
            // Thrown-object hits explode barrels at once; big ones explode 0.7 ahead along their
            // forward axis.
            if (obj.tag == "barrel_big") {
                VibroExplosion();
                _pos += tr.forward * 0.7f;
            }
            ShowExplosion(ObjectPullType.Expl_Fast_Small, _pos, Quaternion.Euler(0f, -50f, 0f));
            SoundScript.PlaySound(SoundScript.Explosion);
            Destroy(obj);
        }
	}
    public void KillWoodenBox(GameObject obj, Transform tr) {
        // Boxes slow the car by 0.3 (0.1 with armor).
        CarDamage(5);
        Impulse(0.3f, 0.1f);
        SoundScript.PlaySound(SoundScript.WoodBox);
        //ящик разбивается с бронёй на скорости больше 35 или в полёте
        bool is_launched_by_tramplin = !is_destroyed_wheels && !wheels[0].floorcontact && !wheels[2].floorcontact;
        // The box breaks with armor above 35 km/h, or when wheels 0 and 2 are both off the ground.
        if (is_armor && CurrentSpeed > 35f || is_launched_by_tramplin) {
			ActivateSelfEffect(obj, tr.position, Quaternion.Euler(0f, 90f, 0f));
			Destroy(obj);
		}
	}
    private void KillWoodenBarrier(GameObject obj) {
        SoundScript.PlaySound(SoundScript.WoodBox);
        // Barriers keep their own effect setup; pos is zero.
        ActivateSelfEffect(obj, Vector3.zero, Quaternion.Euler(0f, 90f, 0f));
    }
    private void KillBomb(GameObject obj, Vector3 pos, bool destroy_player) {
        // Bomb effects play before DestroyWheels decides whether to offer a revive.
        ActivateSelfEffect(obj, pos, Quaternion.Euler(0f, 100f, 0f));
        SoundScript.PlaySound(SoundScript.Explosion);
        bool is_revive = false;
        DynamicAccessor _da = obj.GetComponent<DynamicAccessor>();
        if (_da != null && _da.is_can_revive) {
            is_revive = true;
        }
        if (destroy_player) {
            DestroyWheels(is_revive);
        }
        Destroy(obj);
    }
    private void SpawnBird(GameObject obj) {
        // Triggers the bird spawner's effects, which releases its birds.
        ActivateSelfEffect(obj, Vector3.zero, Quaternion.identity);
    }
    private void KillBird(GameObject obj) {
        // Birds pay cost_bird and count for achievements and tasks.
        birds_kill++;
        ActivateSelfEffect(obj, Vector3.zero, Quaternion.identity);
        SoundScript.PlaySound(SoundScript.Bird);
        AddCoins(cost_bird, false);
    	SoundScript.PlayVoice(SoundScript.BirdVoice);
        ShowHint(Translate.I.DoTranslate("FLYING_BONUS"), HintType.standart, false);
        Destroy(obj);
    }
    private void KillIceCrystal(DamageType damage_type, GameObject obj) {
        // Ramming a crystal slows the car by 0.7, with or without armor.
        if (damage_type == DamageType.Melee) {
            SoundScript.PlaySound(SoundScript.IceCrystal);
            Impulse(0.7f, 0.7f);
            CarDamage(10);
        } else if (damage_type == DamageType.Fire && weapon_type == Weapon.Fire){
            IceCrystal ic = obj.GetComponent<IceCrystal>();
            if (ic != null) {
                ic.enabled = true;
                ic.StartDestroy();
            }
        }
    }
    private void KillSnowMan(DamageType damage_type, GameObject obj) {
        // Ramming a snowman slows the car and shows smoke; only the Fire weapon melts it.
        SnowMan sm = obj.GetComponent<SnowMan>();
        if (damage_type == DamageType.Melee) {
            SoundScript.PlaySound(SoundScript.SnowMan);
            Impulse(0.5f, 0.5f);
            CarDamage(5);
            if (sm != null && sm.smoke != null) {
                sm.smoke.SetActive(true);
            }
        } else if (damage_type == DamageType.Fire && weapon_type == Weapon.Fire && sm != null) {
            sm.enabled = true;
        }
    }
    private void KillBus(GameObject obj) {
        // Buses explode above 30 km/h. Car 1 is slowed by 0.3 and every other car by 0.8.
        if (CurrentSpeed > 30f) {
            ActivateSelfEffect(obj, Vector3.zero, Quaternion.identity);
            SoundScript.PlaySound(SoundScript.Explosion);
            VibroExplosion();
        }
        if (Main.current_car_id == 1) {
            Impulse(0.3f, 0.3f);
        } else {
            Impulse(0.8f, 0.8f);
        }
        CarDamage(15);
    }
    private void KillTramplinBarrel(DamageType damage_type, GameObject obj, Transform tr) {
        Vector3 _pos = tr.position;
        // The collider is switched off first so the barrel reacts only once.
        obj.GetComponent<Collider>().enabled = false;
        TramplinBarrel _tb = obj.GetComponent<TramplinBarrel>();
        if (_tb != null && _tb.barrel != null) {
            // Shooting bursts the barrel and starts the ramp animation.
            if (damage_type == DamageType.Fire) {
                _tb.is_anim = true;
                ActivateSelfEffect(_tb.barrel, _pos, Quaternion.Euler(0f, -50f, 0f));
                Destroy(_tb.barrel);
                SoundScript.PlaySound(SoundScript.Explosion);
                VibroExplosion();
            } else if (damage_type == DamageType.Melee) {
                // Ramming at 10 km/h or more starts the ramp at half speed; the barrel goes
                // through KillBarrel as melee.
                if (CurrentSpeed >= 10f) {
                    _tb.anim_speed = _tb.anim_speed / 2;
                    _tb.is_anim = true;
                }
                KillBarrel(damage_type, _tb.barrel, tr);
            }
        }
    }
    private void KillPumpkin(Transform tr) {
        SoundScript.PlaySound(SoundScript.SnowMan);
        // A pumpkin held by a bat wakes the bat on its grandparent.
        Transform parent = tr.parent;
        if (parent != null) {
            Transform parent_of_parent = tr.parent.parent;
            if (parent_of_parent != null) {
                TheBat _bat = parent_of_parent.GetComponent<TheBat>();
                if (_bat != null) {
                    _bat.enabled = true;
                }
            }
        }
        // The crush effect is a copy of the pooled template, and 25 points are paid.
        GameObject obj = (GameObject)Instantiate(pumpkin_crush_instance, tr.position, tr.rotation);
        obj.SetActive(true);
        Destroy(tr.gameObject);
        pumpkins_kill++;
        AddCoins(25, false);
    }
    private void KillBat(DamageType damage_type, GameObject obj, Transform tr) {
        // Bats wake up and bleed; they pay nothing here.
        TheBat _bat = obj.GetComponent<TheBat>();
        if (_bat != null) {
            _bat.enabled = true;
        }
        ShowBlood(true, damage_type, tr.position + Vector3.up * 1f + Vector3.right * 0.5f);
    }
    private void AddCoins(int coins, bool is_cp) {
        // No points after game over.
        if (is_gameover) return;
        points += coins;
        // Survival and transport HUDs show distance or canisters, so the coin label is left alone.
        if (Menu.I != null && !is_show_surv_distance && !is_transport_mode) {
            Menu.I.coins_label_gameplay.tm.text = points.ToString();
            Menu.I.coins_label_gameplay.Anim();
        }
    }
    private void InitTransportMode() {
        //транспортный режим для ЯМЗ
        if ((Main.current_car_id == 2 || colliders_transport.Length > 0)) {
            // For car 2 or any car with transport colliders, the parts of the unused mode are
            // destroyed and those of the active mode are shown.
            if (slogger_door_open != null) {
                slogger_door_open.SetActive(!is_transport_mode);    
            }
            if (slogger_door_close != null) {
                slogger_door_close.SetActive(is_transport_mode);    
            }
            //триггеры по машине включаемые/выключаемые при переходе из одного режима в другой
            foreach (GameObject _collider in colliders_normal) {
                // Normal colliders are destroyed in transport mode, not just hidden.
                if (_collider != null) {
                    if (is_transport_mode) {
                        Destroy(_collider);
                    } else {
                        _collider.SetActive(true);
                    }
                }
            }
            foreach (GameObject _collider in colliders_transport) {
                if (_collider != null) {
                    if (!is_transport_mode) {
                        Destroy(_collider);
                    } else {
                        //сбиваем неправильный параметр у трелевочника
                        if (Menu.is_garage) {
                            // In the garage the second transport collider is moved to a local y of
                            // -0.45.
                            if (_collider.name == "collider_transport_2") {
                                Vector3 local_pos = _collider.transform.localPosition;
                                local_pos.y = -0.45f;
                                _collider.transform.localPosition = local_pos;
                            }
                        }
                        _collider.SetActive(true);
                    }
                }
            }
            //сбор канистры
            foreach (Transform _canister in fuel_canisters) {
                // In transport races the canisters are unparented and travel loose; other runs
                // destroy them.
                if (_canister != null) {
                    if (!is_transport_mode) {
                        Destroy(_canister.gameObject);
                    } else {
                        _canister.gameObject.SetActive(true);
                        if (!Menu.is_garage) {
                            _canister.SetParent(null);
                        }
                    }
                }
            }
        }
    }
    private void CheckFuelCanisters() {
        // Only in transport runs before game over.
        if (!is_transport_mode || is_gameover) return;
        int _fuel_canister_count = 0;
        foreach (Transform _canister in fuel_canisters) {
            if (_canister != null) {
                // Counts canisters within 1.8 units of the car, so one that falls off stops
                // counting.
                if ((mytrans.position - _canister.position).magnitude < 1.8f) {
                    _fuel_canister_count++;   
                }
            }
        }
        // The count is replaced every frame, never accumulated.
        fuel_canister_count = _fuel_canister_count;
    }
    public void DestroyFuelCanisters() {
        // Removes every canister; DestroyWheels calls this on transport crashes.
        foreach (Transform _canister in fuel_canisters) {
            if (_canister != null) {
                Destroy(_canister.gameObject);
            }
        }
    }
}
