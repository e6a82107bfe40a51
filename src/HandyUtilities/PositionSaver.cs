/*
 * Snapshots a Transform's local scale, position and rotation so they can be written back later.
 * The parent is captured once in the constructor, while Save refreshes only the three local
 * values.
 */
using UnityEngine;

namespace HandyUtilities
{
    public class PositionSaver
	{
		private	Vector3     m_localEuler;
		private	Vector3     m_localPos;
		private	Vector3		m_localScale;
		private	Transform	m_transform;
		private	Transform	m_parent;

		public PositionSaver( Transform transform )
		{
			m_transform = transform;
			m_parent = transform.parent;
			Save();
		}

		public Vector3 localEuler	{ get { return m_localEuler; } }
		public Vector3 localPos	{ get { return m_localPos; } }
		public Vector3 localScale	{ get { return m_localScale; } }
		public Transform transform	{ get { return m_transform; } }
		public Transform parent		{ get { return m_parent; } }
		
		public virtual void Save()
		{
			m_localScale	= m_transform.localScale;
			m_localPos		= m_transform.localPosition;
			m_localEuler	= m_transform.localEulerAngles;
		}

		public virtual void Restore()
		{
			// Re-parenting first means the local values written next apply relative to the
			// original parent again.
			m_transform.SetParent( m_parent );
			m_transform.localScale			= m_localScale;
			m_transform.localPosition		= m_localPos;
			m_transform.localEulerAngles	= m_localEuler;
		}
    }
}
