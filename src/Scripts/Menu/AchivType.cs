//the achievements, in the order of Menu.achievements: the value is the number n of the PlayerPrefs keys a{n} (got) and a{n}c (count)
public enum AchivType {
  COMPLETE_TUTORIAL,   //the tutorial level finished
  ZOMBIES_KILL,        //zombies killed in all races
  FLIPS,               //flips made in all races
  BIRDS_KILL,          //birds killed in all races
  COMPLETE_LEVELS,     //levels finished
  UPGRADE_ALL_CARS,    //cars with every upgrade at its last level
  DECAL_TUNING,        //decals bought
  GHOST_WINS,          //races won against a ghost
  GRAND_TOTAL,         //points of all levels
  BUY_ALL_CARS,        //cars bought
  CRASHES,             //races ended with a crash
  SURVIVE_DISTANCE,    //best distance in a survival level
  EXTREME_LEVELS,      //extreme levels finished
  RANDOM_LEVELS,       //random levels finished
  GHOST_RACES          //races against a ghost finished
}
