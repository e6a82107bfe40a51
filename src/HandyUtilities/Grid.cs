/*
 * Builds a square grid as two arrays of line coordinates, rows along y and columns along x, spaced
 * one cell size apart from an origin. Recalculate fills both arrays. The closest-line lookups snap
 * any position to the nearest stored line, and GetPoint combines them to give the center of the
 * cell that starts at those lines.
 */
using UnityEngine;

namespace HandyUtilities
{
    [System.Serializable]
    public sealed class Grid 
	{
        [SerializeField]
        private float[] m_rows = new float[16];
        [SerializeField]
        private float[] m_columns = new float[16];
        [SerializeField]
		private	float m_size = 1.0f;

		public Grid()
		{
			m_rows	    = new float[0];
			m_columns	= new float[0];
        }

		public Grid( int columns, int rows, float size, Vector2 origin )
		{
			m_rows	    = new float[rows];
			m_columns	= new float[columns];
			Recalculate( columns, rows, size, origin );
		}

		public float size		{ get { return m_size;	} }
		public float columnCount	{ get { return m_columns.Length;	} }
		public float rowCount	{ get { return m_rows.Length;		} }

		public void Recalculate( int columns, int rows, float size, Vector2 origin )
		{
			// Counts outside 3..512 are clamped, so Recalculate(2, 600, ...) yields 3 columns and
			// 512 rows, whatever size the constructor allocated.
			columns = Mathf.Clamp( columns, 3, 512 );
			rows	= Mathf.Clamp( rows, 3, 512 );

			m_size = size;

			if ( columns != m_columns.Length )
			{
				System.Array.Resize( ref m_columns, columns );
			}

			if ( rows != m_rows.Length )
			{
				System.Array.Resize( ref m_rows, rows );
			}

			for ( int i = 0; i < m_rows.Length; ++i )
			{
				// An origin y of 2 and a size of 0.5 give rows 2, 2.5, 3 and so on.
				m_rows[i] = origin.y + i * size;
			}

			for ( int i = 0; i < m_columns.Length; ++i )
			{
				m_columns[i] = origin.x + i * size;
			}
		}

		public float GetRow( int i ) 
		{ 
			// Indices at or past the length return 0 instead of throwing.
			if ( i < m_rows.Length )
			{
				return m_rows[i];
			}
			return 0;
		}

		public float GetColumn( int i ) 
		{ 
			if ( i < m_columns.Length )
			{
				return m_columns[i];
			}
			return 0;
		}

		public float GetClosetRow( float row )
		{
			float	closetDist	= float.MaxValue;
			int		closetIndex	= -1;
			for ( int i = 0; i < m_rows.Length; ++i )
			{
				float dist = Mathf.Abs( m_rows[i] - row );
				// The strict comparison keeps the lower index when a value lies exactly between
				// two lines.
				if ( dist < closetDist )
				{
					closetIndex	= i;	
					closetDist	= dist;	
				}
			}
			return m_rows[closetIndex];
		}

		public float GetClosetColumn( float col )
		{
			float	closetDist	= float.MaxValue;
			int		closetIndex	= -1;
			for ( int i = 0; i < m_columns.Length; ++i )
			{
				float dist = Mathf.Abs( m_columns[i] - col );
				if ( dist < closetDist )
				{
					closetIndex	= i;	
					closetDist	= dist;	
				}
			}
			return m_columns[closetIndex];
		}

		public Vector2 GetPoint( Vector2 point )
		{
			Vector2 c = new Vector2( GetClosetColumn( point.x ), GetClosetRow( point.y ) );
			// Moves from the snapped lines to the cell center: with size 1, a zero origin and the
			// point (2.3, 0.8), the lines snap to (2, 1) and the method returns (2.5, 1.5).
			c.x += size * 0.5f;
			c.y += size * 0.5f;
			return c;
		}
    }
}
