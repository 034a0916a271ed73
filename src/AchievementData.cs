/// <summary>
/// A type with no members, so its instances carry no data.
/// </summary>
public class AchievementData
{
}
