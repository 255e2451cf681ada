/*
 * Kinds of JSON value: object, array, string, number, boolean and null.
 */
using System;

namespace DalroNix
{
    public enum JObjectKind
    {
        Object,
        Array,
        String,
        Number,
        Boolean,
        Null
    }
}
