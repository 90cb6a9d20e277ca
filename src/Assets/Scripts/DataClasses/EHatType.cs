// HAT_NONE is the default; the hats are 1..4, HAT_FEDORA bounds them (HatPopup, HatIntroUI, InteractiveManager);
// the other values stay outside 0..4
public enum EHatType
{
    HAT_NONE = 0,
    HAT_PIRATE = 1,
    HAT_ZEUS = 2,
    HAT_MAGICIAN = 3,
    HAT_ALIEN = 4,
    HAT_FEDORA = 5,
    HAT_UNAVAILABLE = 6,
    HAT_SELECTED_NONE = 7,
    HAT_ANY = 8,
}
