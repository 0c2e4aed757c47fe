/*
 * Draws one coloured shape inside a rectangle with GDI+, filling its outline with a gradient that
 * runs from white at the centre to the shape's colour at the edge. The constructor stores the
 * rectangle and the shape kind, and turns an integer colour index into a Color through COptions.
 * Draw then picks one private drawing method based on the shape kind. Each drawing method builds
 * its outline from the stored rectangle, makes a PathGradientBrush from that outline, fills, and
 * disposes the brush, and the path too where one was made. GetShapeColor and GetShapeType return
 * the stored values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
    public partial class Shape
    {
        /// <summary>
        /// Bounding box for every drawing method; the shown code sets it only in the constructor.
        /// </summary>
        private Rectangle m_rectShape;
        /// <summary>
        /// Resolved once at construction and used as the single surround colour of every gradient
        /// brush.
        /// </summary>
        private Color m_Color;
        private COptions.ShapeType m_eShapeType;

        /// <summary>
        /// The colour index is converted here, so COptions is consulted once per shape rather than
        /// on each Draw.
        /// </summary>
        public Shape( Rectangle rectShape, int iColor, COptions.ShapeType eShapeType)
        {
            m_rectShape = rectShape;
            m_Color = FindColor(iColor);
            m_eShapeType = eShapeType;
        }

        public void Draw(Graphics grfx)
        {
            // A shape kind not listed here falls to the default branch, and Draw then paints
            // nothing.
            switch (m_eShapeType)
            {
                case COptions.ShapeType.estCircle:
                    DrawCircle(grfx);
                    break;
                case COptions.ShapeType.estTriangle:
                    DrawTriangle(grfx);
                    break;
                case COptions.ShapeType.estSquare:
                    DrawSquare(grfx);
                    break;
                case COptions.ShapeType.estClepsydra:
                    DrawClepsydra(grfx);
                    break;
                case COptions.ShapeType.estStar:
                    DrawStar(grfx);
                    break;
                case COptions.ShapeType.estX:
                    DrawX(grfx);
                    break;
                case COptions.ShapeType.estDiamond:
                    DrawDiamond(grfx);
                    break;
                case COptions.ShapeType.estHexagon:
                    DrawHexagon(grfx);
                    break;
                default:
                    break;
            }
        }
        public Color GetShapeColor()
        {
            return m_Color;

        }
        public COptions.ShapeType GetShapeType()
        {
            return m_eShapeType;
        }

        /// <summary>
        /// The ellipse is inscribed in the rectangle, so a square cell gives a circle touching all
        /// four edges.
        /// </summary>
        private void DrawCircle(Graphics grfx)
        {
            GraphicsPath pth = new GraphicsPath();
            pth.AddEllipse(m_rectShape);
            PathGradientBrush pgbr = new PathGradientBrush(pth);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            // Only the brush's own path is filled, so the cell around the ellipse keeps the
            // background.
            grfx.FillPath(pgbr, pth);
            // The brush and path are created and released on every call, so repeated Draw calls
            // allocate new GDI+ objects each time.
            pgbr.Dispose();
            pth.Dispose();
        }

        private void DrawStar(Graphics grfx)
        {
            // Ten points alternate between the outer tips, touching the rectangle's edges, and the
            // inner corners, starting with the tip at the top centre.
            float fCenterX = m_rectShape.Left + m_rectShape.Width / 2.0f;
            float fCenterY = m_rectShape.Top + m_rectShape.Height / 2.0f;

            PointF[] pntElements = new PointF[10];
            for (int i = 0; i < 10; i++)
            {
                // Even indices are outer tips at the full half-size; odd indices are inner corners
                // at 40% of it.
                float fRatio = (0 == i % 2) ? 1.0f : 0.4f;
                // Each step adds 36 degrees, starting at -90 degrees. Because screen Y grows
                // downward, i=0 lands at the top. For a 40x40 cell at (0,0), i=0 gives (20,0), and
                // i=1 (radius 8, -54 degrees) gives about (24.7,13.5).
                double dAngle = System.Math.PI * (i / 5.0 - 0.5);
                pntElements[i].X = fCenterX + (float)(fRatio * m_rectShape.Width / 2.0f * System.Math.Cos(dAngle));
                pntElements[i].Y = fCenterY + (float)(fRatio * m_rectShape.Height / 2.0f * System.Math.Sin(dAngle));
            }

            // The same point array defines both the brush and the filled polygon, so the
            // gradient's edge lies along the star's outline.
            PathGradientBrush pgbr = new PathGradientBrush(pntElements);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            grfx.FillPolygon(pgbr, pntElements);
            pgbr.Dispose();
        }

        private void DrawTriangle(Graphics grfx)
        {
            // Apex at the top centre, base along the bottom edge from right corner to left corner.
            PointF pnt1 = new PointF(m_rectShape.Left + m_rectShape.Width / 2.0f, m_rectShape.Top);
            PointF pnt2 = new PointF(m_rectShape.Left + m_rectShape.Width, m_rectShape.Bottom);
            PointF pnt3 = new PointF(m_rectShape.Left, m_rectShape.Bottom);

            PointF[] pntElements ={pnt1, pnt2, pnt3};
            PathGradientBrush pgbr = new PathGradientBrush(pntElements);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            grfx.FillPolygon(pgbr, pntElements);
            pgbr.Dispose();
        }

        private void DrawSquare(Graphics grfx)
        {
            GraphicsPath pth = new GraphicsPath();
            // This path only shapes the brush over the full cell; the fill below uses a smaller
            // rectangle.
            pth.AddRectangle(m_rectShape);
            PathGradientBrush pgbr = new PathGradientBrush(pth);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            // The fill rectangle is inset by one pixel on each side, so a 40x40 cell fills 38x38
            // starting at (X+1, Y+1); the other shapes fill their own outline.
            Rectangle rect = new Rectangle(m_rectShape.X + 1, m_rectShape.Y + 1,m_rectShape.Width - 2,m_rectShape.Height - 2);
            grfx.FillRectangle(pgbr, rect);
            pgbr.Dispose();
            pth.Dispose();
        }

        private void DrawClepsydra(Graphics grfx)
        {
            // Quarter steps of width and height place the two waist vertices of the hourglass.
            float fStep1 = m_rectShape.Width / 4.0f;
            float fStep2 = m_rectShape.Height / 4.0f;

            PointF[] pntElements = new PointF[6];
            // The outline goes across the top, in to the right waist, down to the bottom, and in
            // to the left waist. For a 40x40 cell at (0,0) the points are (1,1), (40,1), (30,20),
            // (40,40), (1,40) and (10,20). The left and top edges are offset by one pixel; the
            // right and bottom are not.
            pntElements[0].X = m_rectShape.Left+1;
            pntElements[0].Y = m_rectShape.Top+1;

            pntElements[1].X = m_rectShape.Left + m_rectShape.Width;
            pntElements[1].Y = m_rectShape.Top+1;

            pntElements[2].X = m_rectShape.Left + (3.0f * fStep1);
            pntElements[2].Y = m_rectShape.Top + 2.0f * fStep2;

            pntElements[3].X = m_rectShape.Left + m_rectShape.Width;
            pntElements[3].Y = m_rectShape.Bottom;

            pntElements[4].X = m_rectShape.Left+1;
            pntElements[4].Y = m_rectShape.Bottom;

            pntElements[5].X = m_rectShape.Left + fStep1;
            pntElements[5].Y = m_rectShape.Top + 2.0f * fStep2;

            PathGradientBrush pgBr = new PathGradientBrush(pntElements);
            pgBr.CenterColor = Color.White;
            pgBr.SurroundColors = new Color[] { m_Color };

            grfx.FillPolygon(pgBr, pntElements);
            pgBr.Dispose();
        }

        private void DrawX(Graphics grfx)
        {
            // Quarter steps split the cell into a 4x4 grid, and the X outline's vertices sit on
            // that grid.
            float fStep1 = m_rectShape.Width / 4.0f;
            float fStep2 = m_rectShape.Height / 4.0f;

            PointF pnt1 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Top + 1);

            PointF pnt2 = new PointF(m_rectShape.Left + fStep1,
                m_rectShape.Top + 1);

            PointF pnt3 = new PointF(m_rectShape.Left + 2.0f * fStep1,
                m_rectShape.Top + fStep2);

            PointF pnt4 = new PointF(m_rectShape.Left + 3 * fStep1,
                m_rectShape.Top + 1);

            PointF pnt5 = new PointF(m_rectShape.Left + m_rectShape.Width,
                m_rectShape.Top + 1);

            PointF pnt6 = new PointF(m_rectShape.Left + m_rectShape.Width,
                m_rectShape.Top + fStep2);

            PointF pnt7 = new PointF(m_rectShape.Left + 3.0f * fStep1,
                m_rectShape.Top + 2 * fStep2);

            PointF pnt8 = new PointF(m_rectShape.Left + m_rectShape.Width,
                m_rectShape.Top + 3 * fStep2);

            PointF pnt9 = new PointF(m_rectShape.Left + m_rectShape.Width,
                m_rectShape.Bottom);

            PointF pnt10 = new PointF(m_rectShape.Left + 3 * fStep1,
                m_rectShape.Bottom);

            PointF pnt11 = new PointF(m_rectShape.Left + 2 * fStep1,
                m_rectShape.Top + 3 * fStep2);

            PointF pnt12 = new PointF(m_rectShape.Left + fStep1,
                m_rectShape.Bottom);

            PointF pnt13 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Bottom);

            PointF pnt14 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Top + 3 * fStep2);

            PointF pnt15 = new PointF(m_rectShape.Left + fStep1,
                m_rectShape.Top + 2 * fStep2);

            PointF pnt16 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Top + fStep2);

            PointF pnt17 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Top + 1);

            // The 17 points trace the X clockwise from the top-left, and the last point repeats
            // the first. For a 40x40 cell at (0,0), with a step of 10, the top notch dips to
            // (20,10), the right notch reaches in to (30,20), the bottom notch rises to (20,30),
            // and the left notch reaches (10,20).
            PointF[] pntElements = {pnt1, pnt2, pnt3, pnt4, pnt5, pnt6, pnt7, 
                pnt8, pnt9, pnt10, pnt11, pnt12, pnt13, pnt14, pnt15, pnt16, pnt17 };

            PathGradientBrush pgbr = new PathGradientBrush(pntElements);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            grfx.FillPolygon(pgbr, pntElements);
            pgbr.Dispose();
        }

        private void DrawDiamond(Graphics grfx)
        {
            // The vertices are the midpoints of the four edges. The X midpoints use float
            // division, but Height/2 is integer division. For a height of 41, the side vertices
            // sit at Top+20, not Top+20.5.
            PointF[] pntElements = {new PointF(m_rectShape.Left + m_rectShape.Width / 2.0f, m_rectShape.Top),
                                new PointF(m_rectShape.Left + m_rectShape.Width, m_rectShape.Top + m_rectShape.Height/2),
                                new PointF(m_rectShape.Left + m_rectShape.Width/2.0f, m_rectShape.Bottom),
                                new PointF(m_rectShape.Left,m_rectShape.Top + m_rectShape.Height/2)};
            PathGradientBrush pgbr = new PathGradientBrush(pntElements);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            grfx.FillPolygon(pgbr, pntElements);
            pgbr.Dispose();
        }

        private void DrawHexagon(Graphics grfx)
        {
            // Quarter steps place the hexagon's flat top and bottom edges between one quarter and
            // three quarters of the width.
            float fStep1 = m_rectShape.Width / 4.0f;
            float fStep2 = m_rectShape.Height / 4.0f;

            PointF pnt1 = new PointF(m_rectShape.Left + fStep1,
                m_rectShape.Top + 1);

            PointF pnt2 = new PointF(m_rectShape.Left + 3 * fStep1,
                m_rectShape.Top + 1);

            PointF pnt3 = new PointF(m_rectShape.Left + m_rectShape.Width,
                m_rectShape.Top + 2 * fStep2);

            PointF pnt4 = new PointF(m_rectShape.Left + 3 * fStep1,
                m_rectShape.Bottom);

            PointF pnt5 = new PointF(m_rectShape.Left + fStep1,
                m_rectShape.Bottom);

            PointF pnt6 = new PointF(m_rectShape.Left + 1,
                m_rectShape.Top + 2 * fStep2);

            // For a 40x40 cell at (0,0) the vertices are (10,1), (30,1), (40,20), (30,40), (10,40)
            // and (1,20). The side points sit at mid height.
            PointF[] pntElements ={pnt1, pnt2, pnt3, pnt4, pnt5, pnt6};
            PathGradientBrush pgbr = new PathGradientBrush(pntElements);
            pgbr.CenterColor = Color.White;
            pgbr.SurroundColors = new Color[] { m_Color };
            grfx.FillPolygon(pgbr, pntElements);
            pgbr.Dispose();
        } 
        /// <summary>
        /// A new COptions is created on each call, and the returned colour is whatever its
        /// GetShapeColor gives for the index.
        /// </summary>
        private Color FindColor(int iColor)
        {
            Color LightB = Color.AliceBlue;
            COptions opt = new COptions();
 
            LightB = opt.GetShapeColor(iColor);
            return LightB;
        }
    }
}
