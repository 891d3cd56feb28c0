/*
 * Contract for components that hold a render camera, set either directly or through a
 * parameterless overload.
 */
using UnityEngine;

public interface IUseCamera
{
    void SetCamera();
    void SetCamera(Camera c);
    Camera RenderCamera
    {
        get;
        set;
    }
}
