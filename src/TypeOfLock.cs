/// <summary>
/// Two kinds of lock, Simple and Shop, valued 0 and 1.
/// </summary>
public enum TypeOfLock {
    Simple,
    Shop
}
