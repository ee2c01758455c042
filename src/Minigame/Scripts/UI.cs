/*
 * Displays the current and best score and reacts to values published on MinigameAdapter.onScored.
 * A +1 raises the score and plays the win sound, a -1 resets it to zero and plays the lose sound,
 * and a new best is saved in PlayerPrefs.
 */
namespace Minigame.Scripts
{
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	public class UI : MonoBehaviour
	{
		public static UI instance;
		public AudioClip win;
		public AudioClip lose;

		[SerializeField]
		private Text scoreText;
		[SerializeField]
		private Text highScoreText;

		private AudioSource aS;
		private Subject<int> onScored;
		private int score;
		private int highScore;
		private readonly string MINIGAME_HIGHSCORE_DATA_KEY = "MiniGame_HighScore";

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			aS = GetComponent<AudioSource>();
			onScored = MinigameAdapter.onScored;
			// Loads the saved best score, defaulting to 0 when none has been stored.
			highScore = PlayerPrefs.GetInt(MINIGAME_HIGHSCORE_DATA_KEY, 0);

			UpdateHighScoreText();
		}

		private void Start()
		{
			// Every branch subscribes to the same subject, and each branch that passes writes the
			// score text again, so the last write shows the updated value.
			onScored
				.Merge(
				onScored
				.Where(amount => amount == 1)
				.Do(amount => score += amount), // Score
				onScored
				.Where(amount => amount == 1)
				.Do(_ => aS.PlayOneShot(win))
				.Do(_ => PunchScore(Vector2.up, win.length)),
				onScored
				.Where(amount => amount == -1)
				.Do(_ => score = 0) // Reset score
				.Do(_ => aS.PlayOneShot(lose))
				.Do(_ => PunchScore(Vector2.down, lose.length)),
				onScored
				.Where(_ => score > highScore)
				.Do(_ => highScore++) // Highscore
				.Do(_ => PlayerPrefs.SetInt(MINIGAME_HIGHSCORE_DATA_KEY, highScore))
				.Do(_ => UpdateHighScoreText()))
				.Select(_ => $"{score:0000}")
				.SubscribeToText(scoreText)
				.AddTo(this);
		}

		private void UpdateHighScoreText()
		{
			highScoreText.text = $"{highScore:0000}";
		}

		private void PunchScore(Vector2 direction, float duration)
		{
			// Shakes the score text 5 units in the given direction for the length of the played
			// clip, with no vibration and 0.1 elasticity.
			scoreText.rectTransform.DOPunchPosition(direction * 5, duration, 0, 0.1f);
		}
	} 
}
