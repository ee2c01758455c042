/*
 * Activates or deactivates every object in handlesTheseGameobjects in array order; a null entry
 * throws and stops the loop there.
 */
using UnityEngine;

public class MultiActivator : MonoBehaviour
{
    public GameObject[] handlesTheseGameobjects;

    public void EnableAll()
    {
        foreach (GameObject g in handlesTheseGameobjects)
        {
            g.SetActive(true);
        }
    }

    public void DisableAll()
    {
        foreach (GameObject g in handlesTheseGameobjects)
        {
            g.SetActive(false);
        }
    }
}
