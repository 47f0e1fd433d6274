/*
 * Turns DrawLine2D.CanDraw off while the pointer is over this collider and back on when it exits.
 */
using UnityEngine;

public class OnMouseOverExample : MonoBehaviour
{
    void OnMouseOver()
    {

        DrawLine2D.CanDraw = false;
    }

    void OnMouseExit()
    {

        DrawLine2D.CanDraw = true;
    }
}
