// one animation per state from IDLE_SPAWN to ATTACK_END (Parrot.InitAnimation); SIZE counts them
public enum EParrotState
{
    NULL = -1,
    IDLE_SPAWN,
    IDLE_IDLE,
    IDLE_END,
    ATTACK_START,
    ATTACK_IDLE,
    ATTACK_TREMBLE,
    ATTACK_END,
    SIZE,
}
