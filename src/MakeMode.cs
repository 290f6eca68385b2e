/// <summary>
/// Its value indexes SlimeMaker.settingsForMakeMode, so the order of members matters.
/// </summary>
public enum MakeMode {
    M0_JustSlime,
    M1_HelixBall
}
