/*
 * Plain data record pairing a unit type with its grid coordinates.
 */
using UnityEngine;

namespace PushBox
{
    public class AUnitVO
    {
        public EUnitType type;

        public ushort x;

        public ushort y;
    }

}
