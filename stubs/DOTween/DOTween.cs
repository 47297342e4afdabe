// Stand-in for the DOTween tweening library (DG.Tweening): DOMove moves the transform over the frames through a hidden runner and calls back at the end.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16,
    }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal TweenCallback onStepComplete;

        public Tween OnStepComplete(TweenCallback action)
        {
            onStepComplete = action;
            return this;
        }

        // Advances by dt; returns false once finished or its target is gone.
        internal abstract bool Step(float dt);
    }

    public abstract class Tweener : Tween
    {
    }

    internal class MoveTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 from, to;

        internal MoveTweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.from = target.position;
            this.to = to;
            this.duration = duration;
        }

        internal override bool Step(float dt)
        {
            if (target == null)
            {
                return false;
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            target.position = Vector3.LerpUnclamped(from, to, t * (2 - t));
            if (t < 1)
            {
                return true;
            }
            if (onStepComplete != null)
            {
                onStepComplete();
            }
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose DOMove also takes an optional snapping flag and whose tweens can
        /// be given an ease, a delay or loops, this one always eases out quadratically and runs
        /// once.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = new MoveTweener(target, endValue, duration);
            TweenRunner.Add(t);
            return t;
        }
    }

    // Hidden object whose Update drives every running tween.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Step(dt))
                {
                    tweens.Remove(t);
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }

    /// <summary>
    /// This struct is empty here, unlike DOTween, whose QuaternionOptions carries a rotate mode, an
    /// axis constraint and an up vector.
    /// </summary>
    public struct QuaternionOptions
    {
    }
}
