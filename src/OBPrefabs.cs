/// <summary>
/// String keys for terrain, vehicle objects, battery and enemy prefabs, each value equal to its
/// name.
/// </summary>
public class OBPrefabs
{
	//地形
	public const string OBTERRAIN = "OBTERRAIN";
	public const string TANKOBJ = "TANKOBJ";
	public const string PANZEROBJ = "PANZEROBJ";
	public const string WARCRAFTOBJ = "WARCRAFTOBJ";
	public const string BATTERY = "BATTERY";
	public const string ENEMYMAN = "ENEMYMAN";
}
