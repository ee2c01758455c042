/*
 * String helpers that wrap text in rich-text color or bold tags; for example, "Hi".WithBold()
 * gives <b>Hi</b>.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal static class CreditExtensions
{
    public static string WithColor(this string str, string hexColor)
    {
        return "<color=\"" + hexColor + "\">" + str + "</color>";
    }

    public static string WithBold(this string str)
    {
        return "<b>" + str + "</b>";
    }
}
