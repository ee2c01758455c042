/*
 * Whenever the Conversator on this object calls a line, shows the localized text for its current
 * dialog name in uiText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversatorToUIText : MonoBehaviour
{
    public Text uiText;
    Conversator c;

    private void Start()
    {
        c = GetComponent<Conversator>();
        c.OnLineCalled.AddListener(SetText);

    }

    void SetText()
    {
        uiText.text = LanguageManager.ins.Get(c.CurrentDialogName);
    }
}
