/*
 * Declares PathDefine, a class with no members, in PinyinEggs.
 */
using UnityEngine;

namespace PinyinEggs {
    public class PathDefine
    {
    }
}
