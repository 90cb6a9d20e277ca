// one animation per state (Spell.InitAnimation); SIZE counts them
public enum ESpellState
{
    ATTACK,
    ATTACK_LOOP,
    DESTROY,
    SIZE,
}
