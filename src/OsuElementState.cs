/// <summary>
/// Three stages an element can be in, numbered 0 to 2.
/// </summary>
public enum OsuElementState {
    S1_Formation,
    S2_Life,
    S3_Destroy
}
