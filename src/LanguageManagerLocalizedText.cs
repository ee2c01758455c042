using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a localized string on the Text beside it.
/// </summary>
public class LanguageManagerLocalizedText : MonoBehaviour
{
    public void GetText(string key)
    {
        GetComponent<Text>().text = LanguageManager.ins.Get(key);
    }
}
