/// <summary>
/// The ad networks a provider can report through GetId.
/// </summary>
public enum AdNetwork
{
    Unity,
    AdColony,
    ChartBoost,
    AppLovin
}
