/// <summary>
/// Where something stands in a sequence: first, in the middle, or last.
/// </summary>
public enum PositionInfo {
    First,
    Center,
    Last
}
