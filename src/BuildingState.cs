/*
 * Pairs a building with the player's reactive level, starting at 0.
 */
using UniRx;

public class BuildingState
{
    public Building Building;
    public ReactiveProperty<int> Level = new ReactiveProperty<int>(0);
}
