/*
 * Stand-in for geniikw.DataRenderer2D's LineOption, how a line is drawn: the length of the pieces
 * its curves are divided into, and the part of the line drawn, from startRatio to endRatio.
 */
namespace geniikw.DataRenderer2D
{
    public class LineOption
    {
        public float divideLength = 1f;
        public float startRatio;
        public float endRatio = 1f;
    }
}
