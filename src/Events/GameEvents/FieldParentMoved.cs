/*
 * Message carrying the field parent's movement as two float offsets, Dx and Dy. Both are set once,
 * by the constructor.
 */
namespace Events.GameEvents
{
    public class FieldParentMoved
    {
        #region Variables
        public float Dx
        {
            get;
            private set;
        }

        public float Dy
        {
            get;
            private set;
        }

        #endregion

        public FieldParentMoved(float dx, float dy)
        {
            Dx = dx;
            Dy = dy;
        }
    }
}
