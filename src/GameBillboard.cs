/*
 * After each frame's updates, turns this object to face the main camera around the vertical axis,
 * optionally pulling it from its parent toward the camera.
 */
using UnityEngine;

public class GameBillboard : MonoBehaviour
{
    public float fDrawOffset = 0f; //from parent transform;

    bool bStart = false;
    public GameBillboard()
    {
    }

    void Start()
    {
    }

    void LateUpdate()
    {
        Vector3 vLook = transform.parent.position;
        Vector3 v = (vLook - Camera.main.transform.position);
        if(fDrawOffset != 0f)
        {
            vLook = vLook - (v.normalized * fDrawOffset);
            transform.position = vLook;
        }

        // Zeroing y limits the rotation to yaw, so the object stays upright.
        v.y = 0f;
        if (v.normalized != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(v.normalized);
        }
    }

    internal void UpdatePos()
    { }
}
