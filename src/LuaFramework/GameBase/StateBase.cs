namespace LuaFramework.GameBase
{
    /// <summary>
    /// Holds a state number; 0 means idle.
    /// </summary>
    public class StateBase
    {
        protected short state;

        public short CurState()
        {
            return state;
        }
    }
}
