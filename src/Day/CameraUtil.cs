using System;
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

        public static UniTask ChangeCameraState(ICamera camera, BoardGameSituation situation, float duration, Vector3 offset)
        {
            throw new NotImplementedException();
        }
    }
}
