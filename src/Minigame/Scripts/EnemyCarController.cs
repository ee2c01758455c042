/*
 * Drives a spawned car and scores its outcome through the static members of MinigameAdapter. A
 * collision reports -1 and triggers the glitch effect; a car that travels past the bound unhit
 * reports +1.
 */
namespace Minigame.Scripts
{
	using UnityEngine;
	using UniRx;
	using UniRx.Triggers;
	using System;

	public class EnemyCarController : MonoBehaviour
	{
		[SerializeField]
		private float minimumSpeed = 200;
		[SerializeField]
		private float maximumSpeed = 500;
		[SerializeField]
		private float maximumOffBounds = -300;

		private void Start()
		{
			// Each car gets its own speed between the two serialized limits.
			float speed = UnityEngine.Random.Range(minimumSpeed, maximumSpeed);
			// Shared by both streams so a car that was hit earns no point when it leaves.
			bool alreadyHit = false;

			gameObject.OnTriggerEnterAsObservable() // Car crashes detect
				.Do((_) => MinigameAdapter.onScored.OnNext(-1))
				.Do((_) => MinigameAdapter.onMinigameScored(-1))
				.Do((_) => MinigameAdapter.EnableGlitchEffect())
				.Do((_) => alreadyHit = true)
				.RepeatUntilDestroy(this)
				.Subscribe();

			Observable.EveryUpdate()
				.Do(_ => transform.position += speed * Time.deltaTime * transform.forward)
				.RepeatUntilDestroy(this)
				.Where(_ => transform.position.x < maximumOffBounds)
				.Do(_ => Destroy(gameObject))
				.Where(_ => !alreadyHit)
				.Do(_ => MinigameAdapter.onMinigameScored(1))
				.Do(_ => MinigameAdapter.onScored.OnNext(1))
				.Subscribe();
		}
	} 
}
