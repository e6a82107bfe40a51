/*
 * Extends the transform snapshot to a 2D rigidbody.
 */
using UnityEngine;

namespace HandyUtilities
{
	public class Rigidbody2DPositionSaver : PositionSaver
	{
		private	Rigidbody2D	m_body;

		public Rigidbody2DPositionSaver( Rigidbody2D body ) : base( body.transform )
		{
			m_body = body;
        }

		public Rigidbody2D body { get { return m_body; } }

		public override void Restore()
		{
			// The body is held kinematic while the transform is written, then left non-kinematic
			// whatever it was before.
			m_body.isKinematic = true;
			base.Restore();
			m_body.isKinematic = false;
		}
    }
}
