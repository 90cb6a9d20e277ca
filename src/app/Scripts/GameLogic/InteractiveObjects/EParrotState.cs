// one animation per state from IDLE_SPAWN to ATTACK_END (Parrot.InitAnimation); SIZE counts them;
// NULL, the state before any other, is the first state, which the idle check counts
public enum EParrotState
{
    IDLE_SPAWN,
    NULL = IDLE_SPAWN,
    IDLE_IDLE,
    IDLE_END,
    ATTACK_START,
    ATTACK_IDLE,
    ATTACK_TREMBLE,
    ATTACK_END,
    SIZE,
}
