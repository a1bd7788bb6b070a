/// <summary>
/// The kind of match. The first member is ordinary play, the default of PixelQuestData.
/// </summary>
public enum PlayType {
    normal,
    endless,
    treeoflife
}
