/*
 * Names nine sprite anchor positions on a three-by-three grid.
 */
using UnityEngine;

namespace LanlaTec
{
    [SerializeField]
    public enum SpriteAligment
    {
        /// <summary>
        /// Ordered row by row, so values run from 0 at top-left to 8.
        /// </summary>
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTON_LEFT,
        BOTTON_CENTER,
        BOTTON_RIGHT
    }
}
