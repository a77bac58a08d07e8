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

  private static AudioSource[] Zombies;
  private static AudioSource last_voice;

  private static int blank_clip_frequency = 1000;
  private static float music_length = 120f, final_scene_length = 5f, voice_length = 1.5f, sound_length = 0.5f;

  void Awake() {
    MenuMusic = SetBlankClip(menu_music, music_length, true);
    RaceMusic = SetBlankClip(race_music, music_length, true);
    FinalScene = SetBlankClip(final_scene, final_scene_length, false);

    Beep = SetBlankClip(beep, sound_length, false);
    Bird = SetBlankClip(bird, sound_length, false);
    Button = SetBlankClip(button, sound_length, false);
    Buy = SetBlankClip(buy, sound_length, false);
    Explosion = SetBlankClip(explosion, sound_length, false);
    ForestShip = SetBlankClip(forest_ship, sound_length, false);
    GO = SetBlankClip(go_sound, sound_length, false);
    Gun = SetBlankClip(gun, sound_length, false);
    GunElectro = SetBlankClip(gun_electro, sound_length, false);
    GunFire = SetBlankClip(gun_fire, sound_length, false);
    IceCrystal = SetBlankClip(ice_crystal, sound_length, false);
    Nitro1 = SetBlankClip(nitro_1, sound_length, true);
    Nitro2 = SetBlankClip(nitro_2, sound_length, true);
    SignCrush = SetBlankClip(sign_crush, sound_length, false);
    SnowMan = SetBlankClip(snow_man, sound_length, false);
    WaterSplash = SetBlankClip(water_splash, sound_length, false);
    WoodBox = SetBlankClip(wood_box, sound_length, false);
    ZombieBloodSfx = SetBlankClip(zombie_blood_sfx, sound_length, false);
    Zombies = zombie_sounds;
    foreach (AudioSource zombie in Zombies) {
      SetBlankClip(zombie, sound_length, false);
    }

    BirdVoice = SetBlankClip(bird_voice, voice_length, false);
    CheckpointVoice = SetBlankClip(checkpoint_voice, voice_length, false);
    ComboVoice = SetBlankClip(combo_voice, voice_length, false);
    Crush1Voice = SetBlankClip(crush_1_voice, voice_length, false);
    Crush2Voice = SetBlankClip(crush_2_voice, voice_length, false);
    ExtraStyleVoice = SetBlankClip(extra_style_voice, voice_length, false);
    FlipVoice = SetBlankClip(flip_voice, voice_length, false);
    SplatterBonusVoice = SetBlankClip(splatter_bonus_voice, voice_length, false);
    TooSlowVoice = SetBlankClip(too_slow_voice, voice_length, false);

    //the nitro sound fades out from its own volume and gets it back on the next nitro
    Nitro1Volume = Nitro1.volume;
    Nitro2Volume = Nitro2.volume;
    last_voice = null;
  }

  //the game ships without audio: a source with no clip gets a silent one of the sound's length
  private static AudioSource SetBlankClip(AudioSource source, float length, bool is_loop) {
    if (source.clip == null) {
      source.clip = AudioClip.Create(source.name, Mathf.RoundToInt(length * blank_clip_frequency), 1, blank_clip_frequency, false);
      source.loop = is_loop;
    }
    return source;
  }

  public static void PlaySound(AudioSource sound) {
    if (Main.isSound) {
      sound.Play();
    }
  }

  //a voice never cuts another voice: says whether it was played
  public static bool PlayVoice(AudioSource voice) {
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
    foreach (AudioSource other in new AudioSource[] { MenuMusic, RaceMusic }) {
      if (other != music && other.isPlaying) {
        other.Stop();
      }
    }
    if (is_from_start) {
      music.Stop();
      music.Play();
    } else {
      music.UnPause();
      if (!music.isPlaying) {
        music.Play();
      }
    }
  }

  public static void PlayZombieRandom() {
    PlaySound(Zombies[Random.Range(0, Zombies.Length)]);
  }
}
