/*
 * Forwards a fade-out request, with its duration, to the MusicMaster singleton.
 */
using DG.Tweening;
using UnityEngine;

public class MusicMasterSongFunctions : MonoBehaviour
{

    public void FadeOut(float time)
    {
        MusicMaster.ins.FadeOutSong(time);
    }
}
