/*
 * Keeps props by name together with the asset handle that owns them, and applies a shared pause
 * flag to every Animator under each prop. Loaded assets are registered with their handle so
 * DisposeProp can release them, while props found under a scene root are stored without a handle.
 * Adding a prop applies the current pause state at once, so props added while paused start frozen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>名前で登録した小道具の管理。停止中は小道具のアニメーションも止まる</summary>
    internal sealed class PropCollection : IControllablePropCollection, ILocatorBinderCollection
    {
        private readonly Dictionary<string, (GameObject Object, IDisposable Asset)> m_Props = new Dictionary<string, (GameObject, IDisposable)>();
        private bool m_isPausing;

        public T GetProp<T>(string name)
        {
            return m_Props.TryGetValue(name, out var prop) ? prop.Object.GetComponent<T>() : default;
        }

        public void RegisterProp(string name, IDisposableAsset<GameObject> asset)
        {
            // Registering an existing name replaces the entry without disposing the earlier asset.
            Add(name, asset.Asset, asset);
        }

        public void DisposeProp(string name)
        {
            // Unknown names are ignored; scene props have a null handle, so removing them disposes
            // nothing.
            if (m_Props.Remove(name, out var prop)) { prop.Asset?.Dispose(); }
        }

        /// <summary>Registers each child of the root that is a prop, by its name.</summary>
        public UniTask InitializePropsAsync(Transform root, CancellationToken cancellationToken)
        {
            foreach (Transform child in root)
            {
                if (child.GetComponent<IProp>() != null) { Add(child.name, child.gameObject, null); }
            }
            return UniTask.CompletedTask;
        }

        public void Pause()
        {
            m_isPausing = true;
            foreach (var prop in m_Props.Values) { SetSpeed(prop.Object); }
        }

        public void Resume()
        {
            m_isPausing = false;
            foreach (var prop in m_Props.Values) { SetSpeed(prop.Object); }
        }

        private void Add(string name, GameObject prop, IDisposable asset)
        {
            m_Props[name] = (prop, asset);
            SetSpeed(prop);
        }

        private void SetSpeed(GameObject prop)
        {
            // Includes inactive children, so animators that are enabled later already run at speed
            // 0 or 1.
            foreach (var animator in prop.GetComponentsInChildren<Animator>(true)) { animator.speed = m_isPausing ? 0f : 1f; }
        }
    }
}
