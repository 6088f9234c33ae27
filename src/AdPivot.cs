/// <summary>
/// Where a banner is anchored: the top or bottom edge, at the left, centre or right.
/// </summary>
public enum AdPivot
{
    TopLeft,
    TopCentered,
    TopRight,
    BottomLeft,
    BottomCentered,
    BottomRight
}
