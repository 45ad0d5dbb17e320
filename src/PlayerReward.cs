using System;

/// <summary>
/// A one-time reward the server grants (for example "FBConnect" for linking Facebook); the list comes
/// from the title data, and collected is set once it has been asked for.
/// </summary>
[Serializable]
public class PlayerReward
{
    public string id;
    public string name;
    public bool collected;
}
