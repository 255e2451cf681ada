/*
 * Window that needs a TextWithSpriteFormatter_Centered alongside it and exposes a share group.
 */
using UnityEngine;

namespace Windows
{
    [RequireComponent(typeof(TextWithSpriteFormatter_Centered))]
    public class ShareWindow : BaseWindow
    {
        [SerializeField]
        protected GameObject ShareGroup;
    }
}
