using System;
using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// A dim overlay: its renderer's alpha fades toward the dim asked for, and it hides at zero.
    /// </summary>
    public class DimmLayer : MonoBehaviour
    {
        public float fadeSpeed = 3f;
        private Renderer overlay;
        private float targetAlpha;

        void Awake()
        {
            overlay = GetComponent<Renderer>();
            SetAlpha(0f);
        }

        public void FadeTo(float alpha, bool immediate)
        {
            targetAlpha = alpha;
            if (immediate)
                SetAlpha(alpha);
        }

        void Update()
        {
            float step = fadeSpeed * Time.deltaTime;
            SetAlpha(overlay.material.color.a + Math.Clamp(targetAlpha - overlay.material.color.a, -step, step));
        }

        void SetAlpha(float alpha)
        {
            Color color = overlay.material.color;
            color.a = alpha;
            overlay.material.color = color;
            overlay.enabled = alpha > 0f;
        }
    }

    /// <summary>
    /// Dims the screen on a dim layer, at once or by fading.
    /// </summary>
    public class DimmManager : MonoBehaviour
    {
        public static DimmManager Instance { get; private set; }

        public float dimmAlpha = 0.6f;

        void Awake()
        {
            Instance = this;
        }

        public void EnableDimm(bool immediate, DimmLayer layer)
        {
            layer.FadeTo(dimmAlpha, immediate);
        }

        public void DisableDimm(bool immediate, DimmLayer layer)
        {
            layer.FadeTo(0f, immediate);
        }
    }
}
