using UnityEngine;

public class ActivateObjectWhenTriggered : MonoBehaviour
{
    public GameObject objectToActivate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            objectToActivate.SetActive(true);
            // The trigger destroys itself, so the object is activated only once.
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
