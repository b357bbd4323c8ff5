namespace Fonts.Plugin
{
    /// <summary>
    /// One glyph of an icon font: the key the app writes ("fas-heart", "{mdi-run}") and the
    /// character that draws it in the module's font.
    /// </summary>
    public interface IIcon
    {
        string Key { get; }

        char Character { get; }
    }
}
