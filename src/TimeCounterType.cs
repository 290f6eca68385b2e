/// <summary>
/// Keys under which TimeCounter.times adds up seconds of play.
/// </summary>
public enum TimeCounterType {
    None,
    InHelixGame
}
