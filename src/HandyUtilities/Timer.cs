/*
 * Counts frame time toward a period. Wait, called once per frame, adds Time.deltaTime and returns
 * true on the frame the period is reached. Looping timers, the default, restart and fire every
 * period. A one-shot timer returns false from then on until Reset.
 */
using UnityEngine;

namespace HandyUtilities
{
    public sealed class Timer
    {
        private float _rate;
        private float _t;
        private bool _loop;
        private bool _expired;

        public Timer( float rate )
        {
            this._rate = rate;
            this._loop = true;
            this._expired = false;
            this._t = 0;
        }

        public Timer( float rate, bool loop ) 
            : this( rate )
        {
            this._loop = loop;
        }

        public float currentTime { get { return _t; } }
        public float currentTimeNormalized { get { return _t/_rate; } }
        public float currentTimeLeft { get { return _rate - _t; } }
        public bool IsExpired { get { return _expired; } }
        /// <summary>
        /// Reads false at zero, and so also right after Wait fires.
        /// </summary>
        public bool IsRunning { get { return ( _t != 0 && _t < _rate ); } }
        public bool IsHalfWayThere { get { return _t >= _rate * 0.5f; } }
        public float rate { get { return _rate; } }

        public override string ToString()
        {
            return string.Format( "{0:0.0}", ( _rate - _t ) );
        }

        public void Reset()
        {
            _t       = 0;
            _expired = false;
        }

        public void SetRate( float rate )
        {
            this._rate = rate;
        }

        public void SetReady()
        {
            // The next Wait call then fires at once.
            _t = _rate;
        }

        public bool Wait()
        {
            if ( _expired && !_loop )
            {
                return false;
            }
            _t += Time.deltaTime;
            if ( _t >= _rate )
            {
                // The overshoot is dropped rather than carried: with rate 1 and steps of 0.4, time
                // goes 0.4, 0.8, then 1.2 fires and resets to 0.
                _t          = 0;
                _expired    = true;
                return true;
            }
            return false;
        }
    }
}
