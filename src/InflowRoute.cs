/// <summary>
/// How the player came to install the app, from the attribution data.
/// </summary>
public enum InflowRoute
{
    Organic,
    Nonorganic
}
