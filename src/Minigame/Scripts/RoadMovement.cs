/*
 * Scrolls two road segments endlessly. Both move each frame opposite this object's right vector,
 * and when the trailing segment reaches the leading segment's starting x the two swap roles and
 * jump back to the saved start positions.
 */
namespace Minigame.Scripts
{
	using UnityEngine;
	using UniRx;
	using UniRx.Triggers;
	using System;

	public class RoadMovement : MonoBehaviour
	{
		[SerializeField] private Transform roadFirst;
		[SerializeField] private Transform roadLast;
		[SerializeField] private float speed;

		/// <summary>
		/// Keep the original objects so the swap can reassign roles even after the fields have
		/// changed.
		/// </summary>
		private Transform roadFirstInitial;
		private Transform roadLastInitial;

		private Vector3 roadFirstInitialPosition;
		private Vector3 roadLastInitialPosition;

		private void Start()
		{
			roadFirstInitial = roadFirst;
			roadLastInitial = roadLast;

			roadFirstInitialPosition = roadFirst.position;
			roadLastInitialPosition = roadLast.position;

			roadFirst
				.UpdateAsObservable()
				.Do(_ => roadFirst.position -= speed * Time.deltaTime * transform.right)
				.Subscribe();

			// The per-frame moves read the fields, so after a swap each subscription moves
			// whichever segment now holds that role.
			roadLast
				.UpdateAsObservable()
				.Do(_ => roadLast.position -= speed * Time.deltaTime * transform.right)
				.Where(_ => roadLast.position.x <= roadFirstInitialPosition.x)
				.Do(_ => roadFirst = roadLastInitial)
				.Do(_ => roadLast = roadFirstInitial)
				.Do(_ => roadFirst.position = roadFirstInitialPosition)
				.Do(_ => roadLast.position = roadLastInitialPosition)
				.Subscribe();
		}
	}
}
