/// <summary>
/// The two faces an edge separates; COUNT sizes per-side arrays.
/// </summary>
public enum EdgeSide
{
    FrontSide,
    BackSide,
    COUNT
}
