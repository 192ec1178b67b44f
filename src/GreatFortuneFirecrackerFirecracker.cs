/// <summary>
/// Declares no members; everything it offers comes from its Singleton base.
/// </summary>
public class GreatFortuneFirecrackerFirecracker : Singleton<GreatFortuneFirecrackerFirecracker>
{
}
