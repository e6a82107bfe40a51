/*
 * Plays an AnimationCurve over time. Callers call Start, then call Evaluate once per frame with a
 * time step, and get the curve value while time walks from the first key to the last. Init caches
 * the first and last keys, and Start and Evaluate run it lazily, so after replacing the curve Init
 * must be called again. Evaluate advances time whether or not isAnimating is set.
 */
using UnityEngine;

namespace HandyUtilities
{
	[System.Serializable]
	public class CurvedAnimation 
	{
        [SerializeField]
		private	bool			        m_loop;
        [SerializeField]
        private AnimationCurve          m_curve     = AnimationCurve.EaseInOut( 0, 0, 1, 1 );
        [SerializeField]
        private float                   m_speed     = 10.0f;

        private	float			        m_time;
        private	bool			        m_isAnimating;
        private	bool			        m_inited;
        private	Keyframe                m_lastFrame;
        private Keyframe                m_firstFrame;

		public CurvedAnimation()
		{
        }

        public CurvedAnimation( AnimationCurve curve, float speed, bool loop = false )
		{
            m_curve = curve;
            m_speed = speed;
            m_loop  = loop;
            Init();
		}

		public	Keyframe	firstFrame          { get { return m_firstFrame; } }
        public	float	    time                { get { return m_time; } }
		public	float	    timeNormalized		{ get { return Helper.Remap( m_time, m_firstFrame.time, m_lastFrame.time, 0, 1 ); } }
		public	Keyframe	lastFrame           { get { return m_lastFrame; } }
		public	bool		isAnimating         { get { return m_isAnimating; } }

		public void Init()
		{
            m_lastFrame     = m_curve.keys.LastItem();
            m_firstFrame    = m_curve.keys[0];
            m_inited = true;
		}

        public void Stop()
        {
            m_isAnimating   = false;
            // Before Init has run, the cached first key is a default Keyframe, so this rewinds to
            // time 0.
            m_time          = m_firstFrame.time;
        }

        public void Pause()
        { 
            m_isAnimating   = false;
        }

        public void Resume()
        {
            m_isAnimating   = true;
        }

        public void Start()
        {
            m_isAnimating   = true;
            if ( !m_inited )
            {
                Init();
            }
            m_time          = m_firstFrame.time;
        }

        public float Evaluate(float delta)
		{
			if	(!m_inited)
			{
                Init();
			}

            var v = 0.0f;
            // Samples before advancing, so the first call after Start returns the first key's
            // value. With the default 0..1 curve, speed 10 and steps of 0.016, seven calls read
            // the curve at 0 through 0.96, and the eighth, at 1.12, falls to the else branch.
            if ( m_time <= m_lastFrame.time )
            {
                v = m_curve.Evaluate( m_time );
                m_time += delta * m_speed;
            }
            else
            {
                if ( m_loop )
                {
                    Start();
                }
                else
                {
                    // Time stays past the last key, so later calls keep returning the last value
                    // until Start or Stop rewinds it.
                    m_isAnimating = false;
                }

                v = m_lastFrame.value;
            }
            return v;
		}
    }
}
