/*
 * Message asking to give an item a super type. TypeToSet defaults to SuperType.Simple when the
 * caller passes no type.
 */
namespace Events.GameEvents
{
    public class Superate
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        public SuperType TypeToSet
        {
            get;
            private set;
        }

        #endregion

        public Superate(BaseItem item, SuperType typeToSet = SuperType.Simple)
        {
            Item = item;
            TypeToSet = typeToSet;
        }
    }
}
