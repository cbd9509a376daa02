/*
 * Declares a delegate type for callbacks taking one unsigned 32-bit value.
 */
using System;

namespace SYN101_WIN
{
    public delegate void Void_UInt32_Delegate(UInt32 x);
}
