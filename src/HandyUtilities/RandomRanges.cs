/*
 * Two serializable min/max pairs that draw a value with Unity's Random.Range. Because they are
 * structs, changing a copy leaves the stored range untouched, and a value returned by a property
 * is such a copy.
 */
using UnityEngine;

namespace HandyUtilities
{
    [System.Serializable]
    public struct RandomFloatRange
    {
        [SerializeField]
        private float m_min;
        [SerializeField]
        private float m_max;

        public RandomFloatRange( float min, float max )
        {
            m_min = min;
            m_max = max;
        }

        public float min { get { return m_min; } set { m_min = value; } }
        public float max { get { return m_max; } set { m_max = value; } }

        public float Get()
        {
            // The float overload includes both ends, so the result can equal max.
            return Random.Range( min, max );
        }

        public void SetMin( float min )
        {
            m_min = min;
        }

        public void SetMax( float max )
        {
            m_max = max;
        }

        /// <summary>
        /// Shifts both ends by the same amount and keeps the width: 2..5 increased by 3 becomes
        /// 5..8.
        /// </summary>
        public void Increase( float delta )
        {
            m_min += delta;
            m_max += delta;
        }
    }

    [System.Serializable]
    public struct RandomIntRange
    {
        [SerializeField]
        private int m_min;
        [SerializeField]
        private int m_max;

        public RandomIntRange( int min, int max )
        {
            m_min = min;
            m_max = max;
        }

        public int min { get { return m_min; } set { m_min = value; } }
        public int max { get { return m_max; } set { m_max = value; } }

        public int Get()
        {
            // The int overload excludes max: a range of 1 and 4 returns 1, 2 or 3.
            return Random.Range( min, m_max );
        }

        public void SetMin( int min )
        {
            this.min = min;
        }

        public void SetMax( int max )
        {
            m_max = max;
        }

        public void Increase( int delta )
        {
            min += delta;
            m_max += delta;
        }
    }
}
