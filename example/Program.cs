/*
 * Boots the game through Boot, then reads commands from standard input one line at a time and
 * turns each into a Player action. Main takes the platform and the prefs file from the arguments.
 * It loops until input ends, the game sets Application.quit_requested, or a quit command arrives.
 * Blank lines and lines starting with '#' are skipped. A command that throws prints its message
 * and the loop goes on. Boot.Stop runs once after the loop ends.
 */
using System;
using System.Globalization;
using UnityEngine;

// The host: boots the game as Unity would and passes typed input to it.
//   tap NAME|PATH, hold NAME SECONDS, key KEYCODE, tilt X, wait SECONDS, background, back, show, quit
public static class Program {
  public static int Main(string[] args) {
    // Enum.Parse ignores case, so 'amazon' selects AMAZON; an unknown name throws before
    // Boot.Start runs.
    var platform = args.Length > 0 ? (SN_PLATFORM)Enum.Parse(typeof(SN_PLATFORM), args[0], true) : SN_PLATFORM.GOOGLE_PLAY;
    string prefs = args.Length > 1 ? args[1] : "player.prefs";
    Boot.Start(platform, prefs);
    Console.WriteLine("[host] ready: tap NAME | hold NAME SECONDS | key KEY | tilt X | wait SECONDS | background | back | show | quit");
    string line;
    while (!Application.quit_requested && (line = Console.ReadLine()) != null) {
      var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0 || words[0].StartsWith("#")) {
        continue;
      }
      try {
        Run(words);
      } catch (Exception e) {
        Console.WriteLine("[host] " + e.Message);
      }
      // Checked after Run, which treats quit as a no-op, so quitting still passes through the
      // normal command path.
      if (words[0] == "quit") {
        break;
      }
    }
    Boot.Stop();
    return 0;
  }

  /// <summary>
  /// Invariant culture makes '0.5' parse the same on every machine locale; '0,5' throws and Main
  /// prints the error.
  /// </summary>
  static float Number(string s) {
    return float.Parse(s, CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// A missing argument, such as 'hold' with no name, throws IndexOutOfRangeException, which Main
  /// catches and prints.
  /// </summary>
  static void Run(string[] w) {
    switch (w[0]) {
      case "tap": Player.Tap(w[1]); break;
      case "hold": Player.Hold(w[1], Number(w[2])); break;
      case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
      case "tilt": Player.Tilt(Number(w[1])); break;
      case "wait": Player.Wait(Number(w[1])); break;
      case "background": Player.Background(true); break;
      case "back": Player.Background(false); break;
      case "show": Console.WriteLine(Player.Show()); break;
      case "quit": break;
      default: Console.WriteLine("[host] unknown command: " + w[0]); break;
    }
  }
}
