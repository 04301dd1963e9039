/*
 * Marks an object with one of six collision surface kinds, defaulting to C_board.
 */
using System;
using UnityEngine;

public class CollisionTag : MonoBehaviour
{
    public Type TagType = Type.C_board;
    public enum Type
    {
        C_nor,
        C_hard,
        C_soft,
        C_board,
        C_table,
        C_glass
    }
}
