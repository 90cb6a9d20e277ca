// one animation per state from START to TRAP (Mine.InitAnimation); SIZE counts them;
// NULL, the state before any other, is the first state, which the idle check counts
public enum EMineState
{
    START,
    NULL = START,
    IDLE,
    END,
    TRAP,
    SIZE,
}
