/*
 * Plain data holders with public, mutable fields and no logic. FrequencyCap pairs a cooldown with
 * a cap size. FrequencyCapOfStartingMinute ties such a cap to the minute it starts from.
 * PlacementIndex pairs an index with a placement.
 */
using System;

public class FrequencyCap
{
    public TimeSpan coolDown;
    public long capSize;

    public FrequencyCap(TimeSpan coolDown, long capSize)
    {
        this.coolDown = coolDown;
        this.capSize = capSize;
    }
}

public class FrequencyCapOfStartingMinute
{
    public long startingMinute;
    public FrequencyCap frequencyCap;

    public FrequencyCapOfStartingMinute(long startingMinute, FrequencyCap frequencyCap)
    {
        this.startingMinute = startingMinute;
        this.frequencyCap = frequencyCap;
    }
}

public class PlacementIndex<TIndex, TPlacement>
{
    public TIndex index;
    public TPlacement placement;

    public PlacementIndex(TIndex index, TPlacement placement)
    {
        this.index = index;
        this.placement = placement;
    }
}
