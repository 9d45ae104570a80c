using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Camera;
using UnityEngine;

namespace Fensalix.Day
{
    /// <summary>カメラの画角と配置</summary>
    internal static class CameraUtil
    {
        public enum CameraFov
        {
            Talk,
            Opening,
            Coffee,
        }

        public enum BoardGameSituation
        {
            PartnerTurn,
        }

        public static float GetCameraFov(CameraFov fov)
        {
            switch (fov)
            {
                case CameraFov.Opening:
                    return 40f;
                case CameraFov.Coffee:
                    return 35f;
                default:
                    return 53.6f;
            }
        }

        /// <summary>Camera position and field of view of each board-game situation, by the situation's value.</summary>
        private static readonly (Vector3 Position, float Fov)[] s_BoardGameCameraStates =
        {
            (new Vector3(0f, 1.6f, 0.6f), 45f), // PartnerTurn
        };

        /// <summary>
        /// Detaches the camera from its locator and places it for the situation (plus offset), then
        /// changes the field of view over duration seconds.
        /// </summary>
        public static UniTask ChangeCameraState(ICamera camera, BoardGameSituation situation, float duration, Vector3 offset)
        {
            var state = s_BoardGameCameraStates[(int)situation];
            camera.LocatorBinder.Bind(null);
            if (camera is Component component) { component.transform.position = state.Position + offset; }
            return camera.ChangeFov(state.Fov, duration);
        }
    }
}
