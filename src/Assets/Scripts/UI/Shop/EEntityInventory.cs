// 0..7 are the wallet items (Statistics loops over them); only the types below UNKNOWN go to the player's inventory,
// INGAME_LIFE is a drop reward spent in the level
public enum EEntityInventory
{
    DIAMONDS = 0,
    STAMINA_SAGA,
    STAMINA_TOURNAMENT,
    MAGIC_DUST_PIRATE,
    MAGIC_DUST_ZEUS,
    MAGIC_DUST_MAGICIAN,
    MAGIC_DUST_ALIEN,
    QUARTERS,
    UNKNOWN,
    INGAME_LIFE,
    NONE,
}
