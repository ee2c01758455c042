/*
 * Opens the Rewired control mapper and hides an object chosen by the caller while the mapper is
 * open. The object is shown again when closing is reported.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired.UI.ControlMapper;

public class UIRemapper : MonoBehaviour {


    GameObject objectToToggle;

    public ControlMapper remapperUI;


    public void SetToggleObject(GameObject go)
    {
        objectToToggle = go;
    }

	public void OpenRemapper()
    {
        remapperUI.Open();
        if(objectToToggle != null)
        {   objectToToggle.SetActive(false); }
    }

    /// <summary>
    /// Does nothing if no object was set.
    /// </summary>
    public void RemapperClosed()
    {
        if (objectToToggle != null)
        { objectToToggle.SetActive(true); }
    }


}
