// one animation per state from START to TRAP (Mine.InitAnimation); SIZE counts them
public enum EMineState
{
    NULL = -1,
    START,
    IDLE,
    END,
    TRAP,
    SIZE,
}
