/*
 * Pointer input service: tracks position and speed, mouse button states and the object under the
 * pointer from a raycast hit.
 */
using UnityEngine;
using PelveTec.Services;

namespace PelveTec.Inputs
{
    public interface IInputManager : IService
    {
        RaycastHit hit { get; }

        bool IsOver(GameObject gameObject);
        GameObject GetOver();

        bool IsMouseDown();
        bool IsMouseUp();
        bool IsMousePressing();

        Vector2 Position { get; set; }
        Vector2 Speed { get; }

        void UpdatePosition();

        void Update();

    }
}
