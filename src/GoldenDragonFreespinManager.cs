
/// <summary>
/// Holds the free-spin multipliers; WildMultiplier sets a bonus reel stop and ScatterMultiplier
/// gates prize multiplication.
/// </summary>
public class GoldenDragonFreespinManager : Singleton<GoldenDragonFreespinManager> {
    public int MultiplierID;
    public int WildMultiplier;
    public int ScatterMultiplier;
}
