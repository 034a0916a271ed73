using Zenject;

/// <summary>Counts a session when the game starts, and the time played over all sessions.</summary>
public class SessionService
{
    [Inject] private BaseData baseData;
    [Inject] private TimeService timeService;
    private long sessionStart;

    [Inject]
    void Init()
    {
        sessionStart = timeService.NowTicks();
        baseData.SessionNumber.Value += 1;
    }

    public long TicksPlayedInLifetime()
    {
        return baseData.TicksPlayedBefore + timeService.NowTicks() - sessionStart;
    }
}
