/*
 * Spawns a car on a randomly chosen road at a fixed period, for as long as the spawner lives.
 */
namespace Minigame.Scripts
{
	using UnityEngine;
	using UniRx;
	using System;

	public class CarSpawner : MonoBehaviour
	{
		[SerializeField]
		private int spawnSeconds = 5;
		[SerializeField]
		private GameObject car;
		[SerializeField]
		private Transform[] roads;

		private void Start()
		{
			// Sampling a one-second tick every spawnSeconds emits one value per period; with
			// spawnSeconds 5 a car appears about every five seconds.
			Observable.Interval(TimeSpan.FromSeconds(1)).Sample(
			TimeSpan.FromSeconds(spawnSeconds)
			).SelectMany(
			(long pos) =>
			{
				return GetRandomPosition();
			}
			).Subscribe(Create)
			.AddTo(this);
		}

		private void Create(Transform road)
		{
			// A world rotation of -90 degrees about Y turns the car's forward toward negative X,
			// the direction its controller moves it.
			Instantiate(car, road.position, Quaternion.Euler(0, -90, 0), road);
		}

		private IObservable<Transform> GetRandomPosition()
		{
			return Observable.Return(roads[UnityEngine.Random.Range(0, roads.Length)]);
		}
	} 
}
