/*
 * Invokes OnAnyButtonPressed on every frame in which any key or mouse button goes down, with no
 * once-only latch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UIAnyButtonDetector : MonoBehaviour
	{
    public UnityEngine.Events.UnityEvent OnAnyButtonPressed;
    private bool isPressed;

	// Update is called once per frame
	void Update()
	{
		if (Input.anyKeyDown)
		{

			OnAnyButtonPressed.Invoke();
		}
	}
}
