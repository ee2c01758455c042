/*
 * Sets integer parameters on this object's Animator, which Awake caches; SetCamera always writes
 * the parameter named camera.
 */
using UnityEngine;

public class AnimatorStateChanger : MonoBehaviour
{
    Animator animator;

    public void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetInt(string integerName, int integerValue)
    {
        animator.SetInteger(integerName, integerValue);
    }

    public void SetCamera(int integerValue)
    {
        animator.SetInteger("camera", integerValue);
    }
}
