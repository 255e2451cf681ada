/*
 * Holds the optional action RateAppWindow invokes after it closes.
 */
using System;

namespace Windows
{
    public class RateAppWindowParams : BaseWindowParams
    {
        public Action Callback;
        public RateAppWindowParams(Action callback)
        {
            Callback = callback;
        }
    }
}
