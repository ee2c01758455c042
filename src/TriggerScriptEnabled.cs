using UnityEngine;

/// <summary>
/// This script has no behaviour.
/// </summary>
public class TriggerScriptEnabled : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
