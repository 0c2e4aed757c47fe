/*
 * Defines empty, overridable callbacks for destroyed shapes, dropped shapes, moved columns and
 * matrix updates, so subclasses override only the notifications they need.
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

namespace Shapes
{
	[Serializable()]
	public class CShapesEvents
	{
		public CShapesEvents()
		{
		}

		public virtual void ShapeDestroyed( int iRow, int iColumn ) {
		}		
		
		public virtual void ShapeDropped( int iRow, int iColumn, int iDrop ) {
		}

		public virtual void ColumnMoved( int iColumn, int iMove ) {
		}

		public virtual void MatrixUpdated() {
		}

	}
}
