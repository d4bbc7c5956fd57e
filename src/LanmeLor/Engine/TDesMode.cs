/*
 * Declares one internal enum whose two members are dmEncry and dmDecry.
 */
using Ionic.Zlib;

namespace LanmeLor.Engine
{
    internal enum TDesMode
    {
        dmEncry,
        dmDecry
    }
}
