/*
 * Carries a callback taking a clear-field type and result; its setter is private, so only the
 * constructor sets it.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Windows
{
    public class ClearFieldWindowParams : BaseWindowParams
    {
        public Action<ClearFieldType, ClearFieldResult> Callback { get; private set; }

        public ClearFieldWindowParams(Action<ClearFieldType, ClearFieldResult> callback)
        {
            Callback = callback;
        }
    }
}
