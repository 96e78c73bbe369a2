// Stand-in for DOTween's DOTweenPath (namespace DG.Tweening): a component that moves its object along its
// waypoints, a segment in an even share of the duration, from when it wakes; and its Tween, with the calls that
// src/ makes: Pause stops it where it is, Play goes on from there, Restart plays it again from the start.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal float elapsed;
        internal bool playing = true;

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Restart()
        {
            elapsed = 0;
            playing = true;
        }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public Vector3[] wps;
        public float duration = 1;
        Tween tween;

        public Tween GetTween()
        {
            return tween;
        }

        void Awake()
        {
            tween = new Tween();
        }

        void Update()
        {
            if (!tween.playing)
                return;
            tween.elapsed = Math.Min(tween.elapsed + Time.deltaTime, duration);
            float along = tween.elapsed / duration * (wps.Length - 1);
            int segment = Math.Min((int)along, wps.Length - 2);
            transform.position = wps[segment] + (wps[segment + 1] - wps[segment]) * (along - segment);
        }
    }
}
