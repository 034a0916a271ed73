/// <summary>
/// Declares small game contracts: a card initialized from a BuildingState, events that carry a
/// name, a parent GameObject and audio action data, a listener that handles an event and returns a
/// bool, audio components controlled per GameObject or all at once, a playable, and a time source
/// giving UTC time and ticks.
/// </summary>
public interface ICardManagerCard {
    void Init(BuildingState state);
}

public interface IEvent {
    string GetName();
    UnityEngine.GameObject GetParentGameObject();
    int GetAudioEventAction();
    string GetAudioEventActionString();
    float GetAudioFloatParameter();
}

public interface IEventListener {
    bool HandleEvent(IEvent evt);
}

internal interface IPlayableAudioComponent {
    void Play(UnityEngine.GameObject _parentGameObject);
    void Pause(UnityEngine.GameObject _parentGameObject);
    void PauseAll();
    void Stop(UnityEngine.GameObject _parentGameObject);
    void StopAll();
}

public interface Playable {
    void Play();
}

public interface TimeService {
    System.DateTime NowUTC();
    long NowTicks();
}
