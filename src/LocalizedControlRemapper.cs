using UnityEngine;
using Rewired.UI.ControlMapper;

public class LocalizedControlRemapper : MonoBehaviour
{
    public LanguageData english, spanish;
    // Start is called before the first frame update
    void Start()
    {
        // Only Spanish is swapped in; any other language keeps the mapper's assigned data.
        if (LanguageManager.ins.currentLanguage == "spanish")
        {
            GetComponent<ControlMapper>().language = spanish;
        }
    }
}
