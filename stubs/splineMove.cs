// Stand-in for the path-following asset's splineMove: no path, it only records whether the car moves.
using System.Collections;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool moving = true;

        /// <summary>Stops the car for that many seconds, or with 0 until Resume.</summary>
        public void Pause(float seconds = 0)
        {
            moving = false;
            if (seconds > 0) StartCoroutine(ResumeAfter(seconds));
        }

        public void Resume() => moving = true;

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Resume();
        }

        public override string ToString() => "splineMove " + (moving ? "moving" : "paused");
    }
}
