/*
 * Picks one clip from songs at random and plays it through the shared MusicMaster.
 */
namespace Minigame.Scripts
{
	using UnityEngine;
	
	public class RandomMusicPlayer : MonoBehaviour
	{
		public AudioClip[] songs;

		private AudioSource _audioSource;

		void Start()
		{
			MusicMaster.ins.PlaySong(songs[Random.Range(0, songs.Length)], true);
		}
	}

}
