/// <summary>
/// 背包道具打开的弹窗基类，由LevelManager.OpenBagPop按道具名实例化
/// </summary>
public class BagPopBase : PopBase
{
}
