// Stand-in for the UnbiasedTime native clock plugin: this device's clock is taken as right, so
// timeOffset (seconds the device clock is off) is 0.
public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public long timeOffset = 0;
}
