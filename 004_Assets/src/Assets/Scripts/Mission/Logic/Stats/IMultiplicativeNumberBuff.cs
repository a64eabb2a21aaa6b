namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Marker over IBuff; it declares no members, so only the type tells it apart.
    /// </summary>
    public interface IMultiplicativeNumberBuff : IBuff
    {
    }
}
