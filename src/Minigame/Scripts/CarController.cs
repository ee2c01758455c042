/*
 * Moves the car between two lanes along its local z axis in response to the "Steer" axis of the
 * first Rewired player, playing a sound on each lane change. Start builds two per-frame UniRx
 * pipelines, merges them and subscribes once; AddTo ties the subscription to this GameObject.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UniRx;
using Rewired;

namespace Minigame.Scripts
{
    public class CarController : MonoBehaviour
    {
        [SerializeField] private AudioClip moveSound;
        [SerializeField] private float roadRight;
        [SerializeField] private float roadLeft;
        [SerializeField] private float speedTurn;

        private AudioSource aS;
        private Player rewiredPlayer;

        /// <summary>
        /// Lets each pipeline act only when steering changes lane, so a held stick doesn't restart
        /// the tween every frame.
        /// </summary>
        private Direction currentDirection;

        private void Start()
        {
            // Starts as LEFT, so steering left does nothing until the car has first gone right.
            currentDirection = Direction.LEFT;

            rewiredPlayer = ReInput.players.GetPlayer(0);
            aS = GetComponent<AudioSource>();

            Observable.Merge(
                    Observable.EveryUpdate(),
                    ObserveMoveRight(),
                    ObserveMoveLeft())
                      .Subscribe()
                      .AddTo(this);
        }

        private IObservable<long> ObserveMoveRight()
        {
            // An axis of exactly 0 passes neither this filter nor the left one, so the car holds
            // its lane.
            return Observable.EveryUpdate()
                      .Where(_ => rewiredPlayer.GetAxis("Steer") > 0f)
                      .Where(_ => currentDirection != Direction.RIGHT)
                      .Do(_ => currentDirection = Direction.RIGHT)
                      .Do(_ => aS.volume = 1f)
                      .Do(_ => aS.PlayOneShot(moveSound))
                      .Do(_ => aS.volume = 0.2f)
                      .Do(_ => MoveToRight());
        }

        private IObservable<long> ObserveMoveLeft()
        {
            return Observable.EveryUpdate()
                      .Where(_ => rewiredPlayer.GetAxis("Steer") < 0f)
                      .Where(_ => currentDirection != Direction.LEFT)
                      .Do(_ => currentDirection = Direction.LEFT)
                      .Do(_ => aS.volume = 1f)
                      .Do(_ => aS.PlayOneShot(moveSound))
                      .Do(_ => aS.volume = 0.2f)
                      .Do(_ => MoveToLeft());
        }

        private void MoveToRight()
        {
            // Only z changes; x and y are kept, and speedTurn is the tween duration.
            transform.DOLocalMove(new Vector3(transform.position.x, transform.position.y, roadRight), speedTurn);
        }

        private void MoveToLeft()
        {
            transform.DOLocalMove(new Vector3(transform.position.x, transform.position.y, roadLeft), speedTurn);
        }
    }
}
