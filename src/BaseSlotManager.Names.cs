/// <summary>
/// Callers name the one slot manager in several ways; each returns instance.
/// </summary>
public abstract partial class BaseSlotManager
{
    public static BaseSlotManager a { get { return instance; } }
    public static BaseSlotManager Instance { get { return instance; } }
    public static BaseSlotManager inst { get { return instance; } }
    public static BaseSlotManager Get { get { return instance; } }

    public static BaseSlotManager GetInstance()
    {
        return instance;
    }
}
