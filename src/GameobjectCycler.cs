/*
 * Each EnableNext call advances element and activates that entry, doing nothing once the last
 * entry is reached.
 */
using UnityEngine;

public class GameobjectCycler : MonoBehaviour
{
    public GameObject[] elements;
    public int element;

    public void EnableNext()
    {
        if(element < elements.Length - 1)
        {
            element ++;
            elements[element].SetActive(true);
        }
    }
}
