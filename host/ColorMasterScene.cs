// What the missing scene and prefab files held for ColorMaster.
public static class ColorMasterScene
{
    public static void Register()
    {
    }
}
