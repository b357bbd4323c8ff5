/*
 * Pairs a value of any type with its display text.
 */
namespace Brivilor.Common.Models;

public class TextItem<T>
{
    public string Text { get; set; }
    public T Item { get; set; }
}
