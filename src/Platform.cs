/// <summary>
/// The client platform sent with login (UserInfoManager.GetPlatform).
/// </summary>
public static class Platform
{
    public enum Type
    {
        Android,
    }
}
