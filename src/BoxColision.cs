/*
 * Wraps a.Intersects(b) for two rectangles in a new BoxColision, whose colision field holds the
 * result.
 */
using Microsoft.Xna.Framework;

namespace WindowsGame1
{
    public class BoxColision
    {
        public bool colision;

        public static BoxColision GetColision(Rectangle a, Rectangle b)
        {
            BoxColision bc = new BoxColision();
            bc.colision = a.Intersects(b);
            return bc;
        }
    }
}
