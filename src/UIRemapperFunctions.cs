/*
 * Forwards button calls to the UIRemapper on the object tagged RewiredInput, looking it up again
 * on every call.
 */
using UnityEngine;

public class UIRemapperFunctions : MonoBehaviour {

    public void SetObject(GameObject g)
    {
        GameObject.FindGameObjectWithTag("RewiredInput").GetComponent<UIRemapper>().SetToggleObject(g);
    }

    public void OpenScreen()
    {
        GameObject.FindGameObjectWithTag("RewiredInput").GetComponent<UIRemapper>().OpenRemapper();
    }
}
