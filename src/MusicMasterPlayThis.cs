/*
 * On Start, asks the MusicMaster singleton to play songToPlayOnStart, looping when doLoop is set.
 */
using UnityEngine;

public class MusicMasterPlayThis : MonoBehaviour
{
    public AudioClip songToPlayOnStart;
    public bool doLoop = true;
    private void Start()
    {
        MusicMaster.ins.PlaySong(songToPlayOnStart, doLoop);
    }
}
