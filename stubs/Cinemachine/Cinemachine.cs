// Stand-in for Unity's Cinemachine (virtual cameras): a virtual camera follows and aims at its targets, the brain puts the Camera at the live one's place and passes its lens.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
        public float FarClipPlane;
        public float Dutch;
    }

    public abstract class CinemachineComponentBase
    {
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0, 0, -10);
    }

    public class CinemachineComposer : CinemachineComponentBase
    {
        public float m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        internal static readonly List<CinemachineVirtualCamera> live = new List<CinemachineVirtualCamera>();

        public LensSettings m_Lens = new LensSettings { FieldOfView = 60, FarClipPlane = 1000 };
        public Transform m_Follow;
        public Transform m_LookAt;

        readonly CinemachineComponentBase[] pipeline = { new CinemachineTransposer(), new CinemachineComposer() };

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            foreach (CinemachineComponentBase c in pipeline)
                if (c is T t)
                    return t;
            return null;
        }

        void OnEnable()
        {
            live.Remove(this);
            live.Add(this);
        }

        void OnDisable()
        {
            live.Remove(this);
        }

        void LateUpdate()
        {
            if (m_Follow != null)
                transform.position = m_Follow.position + m_Follow.rotation * GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset;
            if (m_LookAt != null)
                transform.LookAt(m_LookAt);
        }
    }

    public class CinemachineCollider : MonoBehaviour
    {
    }

    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut }

        public Style m_Style;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition { m_Style = CinemachineBlendDefinition.Style.EaseInOut };

        void LateUpdate()
        {
            Camera cam = GetComponent<Camera>();
            if (cam == null || CinemachineVirtualCamera.live.Count == 0)
                return;
            // This stub uses the virtual camera enabled last and cuts to it at once, whereas
            // Cinemachine chooses by priority and blends as set in m_DefaultBlend.
            CinemachineVirtualCamera vcam = CinemachineVirtualCamera.live[CinemachineVirtualCamera.live.Count - 1];
            // Only the position, field of view and far clip reach the Camera in this stub;
            // Cinemachine also applies the virtual camera's rotation and its Dutch roll.
            cam.transform.position = vcam.transform.position;
            cam.fieldOfView = vcam.m_Lens.FieldOfView;
            cam.farClipPlane = vcam.m_Lens.FarClipPlane;
        }
    }
}
