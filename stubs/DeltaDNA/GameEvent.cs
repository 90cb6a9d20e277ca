// Stand-in for the DeltaDNA SDK's GameEvent: a named event with its parameters.
namespace DeltaDNA
{
    public class GameEvent : GameEvent<GameEvent>
    {
        public GameEvent(string name) : base(name)
        {
        }
    }
}
