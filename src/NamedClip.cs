/// <summary>
/// Pairs a name with an AudioClip, serializable by Unity as a field.
/// </summary>
[System.Serializable]
public struct NamedClip {
    public string name;
    public UnityEngine.AudioClip clip;
}
