/*
 * Marks a dictionary value as string or integer, with zero meaning unknown.
 */
using System;

namespace VelriVia
{
    public enum DictionaryValueTypeEnum : Int32
    {
        ELVAVEL_DICTIONARY_UNKNOWN_VALUE = 0,

        ELVAVEL_DICTIONARY_STR_VALUE = 1,

        ELVAVEL_DICTIONARY_INT_VALUE = 2
    };
}
