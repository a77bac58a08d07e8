//the pages of the help window, in the order of Menu.help_items
public enum HelpPage {
  accel,
  fire,
  nitro,
  tilt,
  fuel,
  tramplin,
  zombie_boss,
  plasma_crystal
}
