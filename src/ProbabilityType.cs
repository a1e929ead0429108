/// <summary>
/// 商店卡池的一项：卡牌id和它的权重区间 (scope_min, scope_max]
/// </summary>
public class ProbabilityType
{
    public int id;
    public int scope_min;
    public int scope_max;
}
