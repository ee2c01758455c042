/*
 * PickUp hides pickUpGroup, and Invoke shows it again 5 seconds later.
 */
using UnityEngine;

public class PickupBoost : MonoBehaviour
{
    public GameObject pickUpGroup;

    void Respawn()
    {
        pickUpGroup.SetActive(true);
    }

    public void PickUp()
    {
        pickUpGroup.SetActive(false);
        Invoke("Respawn", 5);
    }
}
