/// <summary>
/// Defines empty ad providers that add nothing to AbstractEmptyAdProvider except GetId, which
/// returns the AdNetwork each one stands for.
/// </summary>
public class UnityEmptyAdProvider : AbstractEmptyAdProvider
{
	public UnityEmptyAdProvider()
	{

	}

	public override AdNetwork GetId()
	{
		return AdNetwork.Unity;
	}
}

public class AdColonyEmptyAdProvider : AbstractEmptyAdProvider
{
	public AdColonyEmptyAdProvider()
	{

	}

	public override AdNetwork GetId()
	{
		return AdNetwork.AdColony;
	}
}

public class ChartBoostEmptyAdProvider : AbstractEmptyAdProvider
{
	public ChartBoostEmptyAdProvider()
	{

	}

	public override AdNetwork GetId()
	{
		return AdNetwork.ChartBoost;
	}
}

public class AppLovinEmptyAdProvider : AbstractEmptyAdProvider
{
	public AppLovinEmptyAdProvider()
	{

	}

	public override AdNetwork GetId()
	{
		return AdNetwork.AppLovin;
	}
}

public class EmptyAdProvider : AbstractEmptyAdProvider
{
	public EmptyAdProvider()
	{

	}

	/// <summary>
	/// Returns AdNetwork.Unity, the same value as UnityEmptyAdProvider, so GetId alone does not
	/// tell the two apart.
	/// </summary>
	public override AdNetwork GetId()
	{
		return AdNetwork.Unity;
	}
}
