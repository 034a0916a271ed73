/// <summary>
/// A buildings table row: id, category, economy key and rarity.
/// </summary>
public class Building
{
    public string id;
    public int category;
    public string economyID;
    public Rarity Rarity;
}

public enum Rarity
{
    Common,
    Rare,
    Legendary
}
