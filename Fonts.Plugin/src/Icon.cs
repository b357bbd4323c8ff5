/*
 * Immutable key and glyph pairs with an optional display label, plus an Add extension that fills
 * icon lists from pairs.
 */
using System.Collections.Generic;

namespace Fonts.Plugin
{
    public class Icon : IIcon
    {
        public Icon(string key, char character)
        {
            Key = key;
            Character = character;
        }

        /// <summary>
        /// The name is a display label only; lookups go by key.
        /// </summary>
        public Icon(char character, string key, string name) : this(key, character)
        {
            Name = name;
        }

        public string Key { get; }

        public char Character { get; }

        public string Name { get; }
    }

    public static class IconListExtensions
    {
        public static void Add(this IList<IIcon> icons, string key, char character)
        {
            // Icon does not override Equals, so IconModule.Contains matches only this exact
            // instance.
            icons.Add(new Icon(key, character));
        }
    }
}
