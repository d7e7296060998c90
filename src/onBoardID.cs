/// <summary>
/// Small classes of string constants, one per game or scene set, each value spelled as its
/// identifier. Keys are unique within each class, and no two classes in this file share a value.
/// Some keys, such as SCENE1 or HAND, are plain words with no game prefix.
/// </summary>
public class BottlePrefabs
{
	public const string PLAYBOTTLESCENEPREFAB = "PLAYBOTTLESCENEPREFAB";

	/// <summary>
	/// Four numbered birth prefab keys run from 1 to 4, followed by six scene part keys. A name
	/// built as "SCENEPARTS" + n matches only for n from 1 to 6.
	/// </summary>
	public const string BOTTLEBIRTHPRE1 = "BOTTLEBIRTHPRE1";
	public const string BOTTLEBIRTHPRE2 = "BOTTLEBIRTHPRE2";
	public const string BOTTLEBIRTHPRE3 = "BOTTLEBIRTHPRE3";
	public const string BOTTLEBIRTHPRE4 = "BOTTLEBIRTHPRE4";

	public const string SCENEPARTS1 = "SCENEPARTS1";
	public const string SCENEPARTS2 = "SCENEPARTS2";
	public const string SCENEPARTS3 = "SCENEPARTS3";
	public const string SCENEPARTS4 = "SCENEPARTS4";
	public const string SCENEPARTS5 = "SCENEPARTS5";
	public const string SCENEPARTS6 = "SCENEPARTS6";
}

public class BottleID
{
	public const string BOTTLE_BALL = "BOTTLE_BALL";
}

public class BasketballPrefabs
{
	public const string BASKETBALLSCENEPREFAB = "BASKETBALLSCENEPREFAB";
	public const string BASKETBALLPREAB = "BASKETBALLPREAB";
}
public class ShootpracticeID
{
	public const string SHOTTPRACTICE = "SHOTTPRACTICE";
}

public class GolfPlayID
{
	/// <summary>
	/// Twelve scene keys, SCENE1 to SCENE12, come before the club key. "SCENE" + n matches for n
	/// from 1 to 12, while the bare value "SCENE" belongs to CastleBattleID.
	/// </summary>
	public const string SCENE1 = "SCENE1";
	public const string SCENE2 = "SCENE2";
	public const string SCENE3 = "SCENE3";
	public const string SCENE4 = "SCENE4";
	public const string SCENE5 = "SCENE5";
	public const string SCENE6 = "SCENE6";
	public const string SCENE7 = "SCENE7";
	public const string SCENE8 = "SCENE8";
	public const string SCENE9 = "SCENE9";
	public const string SCENE10 = "SCENE10";
	public const string SCENE11 = "SCENE11";
	public const string SCENE12 = "SCENE12";
	public const string GOLFBAR = "GOLFBAR";
}

public class CastleBattleID
{
	public const string SCENE = "SCENE";
	public const string HAND = "HAND";
	public const string SWORD = "SWORD";
	public const string ARROW = "ARROW";
	public const string HAMMER = "HAMMER";
	public const string SPEAR = "SPEAR";
}

public class PlayDartID
{
    /// <summary>
    /// Dart keys spell the number as a word, so unlike the maze scenes below they can't be built by
    /// appending a digit.
    /// </summary>
    public const string DartOne = "DartOne";
    public const string DartTwo = "DartTwo";
    public const string DartThree = "DartThree";
    public const string DartFour = "DartFour";
    public const string DartFive = "DartFive";
    public const string DartSix = "DartSix";

}

public class MazeID
{
	public const string MazeScene1 = "MazeScene1";
    public const string MazeScene2 = "MazeScene2";
    public const string MazeScene3 = "MazeScene3";
    public const string MazeScene4 = "MazeScene4";
    public const string MazeScene5 = "MazeScene5";
    public const string MazeScene6 = "MazeScene6";
}
