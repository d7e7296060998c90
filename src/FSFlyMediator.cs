/// <summary>
///  飞碟游戏辅助类
/// </summary>
public class FSFlyMediator:Mediatorx
{
}
