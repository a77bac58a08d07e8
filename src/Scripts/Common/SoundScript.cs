/*
 * Copies the scene's audio sources into statics in Awake, so any script can play them through
 * PlaySound, PlayVoice and PlayMusic without a reference to this component. Sounds and voices obey
 * Main.isSound and music obeys Main.isMusic; when the flag is off, the call does nothing. Voices
 * go through last_voice so only one speaks at a time. Playing menu or race music stops the other
 * one. Awake must run before any static is used, and a later instance overwrites every static.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour {
  [Header("Music")]
  public AudioSource menu_music;
  public AudioSource race_music;
  public AudioSource final_scene;

  [Header("Sounds")]
  public AudioSource beep;
  public AudioSource bird;
  public AudioSource button;
  public AudioSource buy;
  public AudioSource explosion;
  public AudioSource forest_ship;
  public AudioSource go_sound;
  public AudioSource gun;
  public AudioSource gun_electro;
  public AudioSource gun_fire;
  public AudioSource ice_crystal;
  public AudioSource nitro_1;
  public AudioSource nitro_2;
  public AudioSource sign_crush;
  public AudioSource snow_man;
  public AudioSource water_splash;
  public AudioSource wood_box;
  public AudioSource zombie_blood_sfx;
  public AudioSource[] zombie_sounds;

  [Header("Voices")]
  public AudioSource bird_voice;
  public AudioSource checkpoint_voice;
  public AudioSource combo_voice;
  public AudioSource crush_1_voice;
  public AudioSource crush_2_voice;
  public AudioSource extra_style_voice;
  public AudioSource flip_voice;
  public AudioSource splatter_bonus_voice;
  public AudioSource too_slow_voice;

  public static AudioSource MenuMusic, RaceMusic, FinalScene;
  public static AudioSource Beep, Bird, Button, Buy, Explosion, ForestShip, GO, Gun, GunElectro, GunFire, IceCrystal;
  public static AudioSource Nitro1, Nitro2, SignCrush, SnowMan, WaterSplash, WoodBox, ZombieBloodSfx;
  public static AudioSource BirdVoice, CheckpointVoice, ComboVoice, Crush1Voice, Crush2Voice, ExtraStyleVoice, FlipVoice;
  public static AudioSource SplatterBonusVoice, TooSlowVoice;
  public static float Nitro1Volume, Nitro2Volume;

  /// <summary>
  /// The set of clips PlayZombieRandom chooses from.
  /// </summary>
  private static AudioSource[] Zombies;
  private static AudioSource last_voice;

  void Awake() {
    MenuMusic = menu_music;
    RaceMusic = race_music;
    FinalScene = final_scene;

    Beep = beep;
    Bird = bird;
    Button = button;
    Buy = buy;
    Explosion = explosion;
    ForestShip = forest_ship;
    GO = go_sound;
    Gun = gun;
    GunElectro = gun_electro;
    GunFire = gun_fire;
    IceCrystal = ice_crystal;
    Nitro1 = nitro_1;
    Nitro2 = nitro_2;
    SignCrush = sign_crush;
    SnowMan = snow_man;
    WaterSplash = water_splash;
    WoodBox = wood_box;
    ZombieBloodSfx = zombie_blood_sfx;
    Zombies = zombie_sounds;

    BirdVoice = bird_voice;
    CheckpointVoice = checkpoint_voice;
    ComboVoice = combo_voice;
    Crush1Voice = crush_1_voice;
    Crush2Voice = crush_2_voice;
    ExtraStyleVoice = extra_style_voice;
    FlipVoice = flip_voice;
    SplatterBonusVoice = splatter_bonus_voice;
    TooSlowVoice = too_slow_voice;

    //the nitro sound fades out from its own volume and gets it back on the next nitro
    Nitro1Volume = Nitro1.volume;
    Nitro2Volume = Nitro2.volume;
    // Cleared on each Awake, so no earlier voice blocks the first one.
    last_voice = null;
  }

  public static void PlaySound(AudioSource sound) {
    if (Main.isSound) {
      sound.Play();
    }
  }

  //a voice never cuts another voice: says whether it was played
  public static bool PlayVoice(AudioSource voice) {
    // While the previous voice is still playing, the new one is dropped rather than queued, and
    // false is returned.
    if (!Main.isSound || (last_voice != null && last_voice.isPlaying)) {
      return false;
    }
    voice.Play();
    last_voice = voice;
    return true;
  }

  //one music at a time; is_from_start = false resumes a paused music where it stopped
  public static void PlayMusic(AudioSource music, bool is_from_start) {
    if (!Main.isMusic) {
      return;
    }
    // FinalScene is not in this list, so starting other music leaves it playing.
    foreach (AudioSource other in new AudioSource[] { MenuMusic, RaceMusic }) {
      if (other != music && other.isPlaying) {
        other.Stop();
      }
    }
    if (is_from_start) {
      // Restarts from the beginning even if the track is already playing.
      music.Stop();
      music.Play();
    } else {
      // UnPause continues a paused track; if the track was stopped instead, Play starts it from
      // the beginning.
      music.UnPause();
      if (!music.isPlaying) {
        music.Play();
      }
    }
  }

  public static void PlayZombieRandom() {
    // Integer Random.Range excludes the maximum, so any entry of the array can be chosen.
    PlaySound(Zombies[Random.Range(0, Zombies.Length)]);
  }
}
