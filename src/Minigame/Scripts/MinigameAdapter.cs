/*
 * Central hub for the minigame: holds the static score subject that cars publish to and UI listens
 * on, and plays the glitch effect on the main camera. EnableGlitchEffect reads instance, so it
 * works only after Start has set instance and glitchEffect.
 */
namespace Minigame.Scripts
{
	using UnityEngine;
	using UniRx;
	using UniRx.Triggers;
	using Colorful;
	using System;

	public class MinigameAdapter : MonoBehaviour
	{
		public static MinigameAdapter instance;
		public static readonly Action<int> onMinigameScored = (i) => { };
		public static readonly Subject<int> onScored = new Subject<int>();

		private Camera mainCamera;
		private Glitch glitchEffect;
		private UI ui;

		public IDisposable glitchEffectAnim;

		private void Start()
		{
			if (Camera.main != null)
			{
				mainCamera = Camera.main;
			}

			glitchEffect = mainCamera.GetComponent<Glitch>();

			// The first adapter to start becomes the shared instance; later ones do not replace
			// it.
			if (instance == null)
			{
				instance = this;
			}
		}

		public static void EnableGlitchEffect()
		{
			// Disposing the previous animation lets a new hit restart the effect instead of
			// overlapping the earlier timer.
			instance.glitchEffectAnim?.Dispose();

			// On the glitch component's next Update, turns the effect on with an interference
			// density from 10 to 19, then turns it off half a second later.
			instance.glitchEffectAnim = instance.glitchEffect
				.UpdateAsObservable()
				.Take(1)
				.Do(_ => instance.glitchEffect.enabled = true)
				.Do(_ => instance.glitchEffect.SettingsInterferences.Density = UnityEngine.Random.Range(10, 20))
				.Delay(TimeSpan.FromSeconds(0.5f))
				.Do(_ => instance.glitchEffect.enabled = false)
				.Subscribe();
		}
	}

}
