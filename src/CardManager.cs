using UnityEngine;

/// <summary>A building's card; keeps the building it shows and, in the inventory, the lot it could replace.</summary>
public class CardManager : MonoBehaviour, ICardManagerCard, ICardManager
{
    public BuildingState State;
    public LotState Lot;

    public void Init(BuildingState state)
    {
        State = state;
    }

    public void Init(BuildingState state, LotState lot)
    {
        State = state;
        Lot = lot;
    }
}

public interface ICardManager
{
    void Init(BuildingState state, LotState lot);
}
