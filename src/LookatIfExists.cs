using DG.Tweening;
using UnityEngine;

public class LookatIfExists : MonoBehaviour
{
    public MeshRenderer mr;
    // Start is called before the first frame update
    void Start()
    {
        mr = GetComponentInChildren<MeshRenderer>();
        mr.enabled = false;
    }

    void TurnOffMeshRenderer()
    {
        mr.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Searched every frame; the marker is hidden, then shown and turned only while an active
        // "objective" exists.
        GameObject objective = GameObject.FindGameObjectWithTag("objective");
        mr.enabled = false;

        if (objective != null && objective.activeInHierarchy)
        {
            transform.DOLookAt(objective.transform.position, 0.25f);
            mr.enabled = true;
        }
    }
}
