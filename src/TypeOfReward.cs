/// <summary>
/// Two kinds of reward, Free and Video, valued 0 and 1.
/// </summary>
public enum TypeOfReward {
    Free,
    Video
}
