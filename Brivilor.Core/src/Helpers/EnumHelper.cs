/*
 * Turns an enum value into display text. ToText finds the field named by the value and returns the
 * Text of its first TextAttribute, or the value's own name when none is found.
 */
using System;
using System.Reflection;

namespace Brivilor.Core.Helpers;

public static class EnumHelper
{
    public static string ToText(this Enum enumeration)
    {
        var memInfo = enumeration.GetType().GetMember(enumeration.ToString());
        if (memInfo != null && memInfo.Length > 0)
        {
            var customAttributes = memInfo[0].GetCustomAttributes(typeof(TextAttribute), false);
            if (customAttributes != null && customAttributes.Length > 0)
                return ((TextAttribute)customAttributes[0]).Text;
        }

        return enumeration.ToString();
    }
}

public class TextAttribute : Attribute
{
    public string Text;

    public TextAttribute(string text)
    {
        Text = text;
    }
}
