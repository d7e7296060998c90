// What the missing scene and prefab files held for the LAN battle (GunBattle).
public static class LanScenes
{
    public static void Register()
    {
    }
}
