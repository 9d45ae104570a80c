/*
 * Test menu item that turns pointer enter and click events into the Focused and Clicked streams
 * and forwards focus changes to the IFocusable components on itself and its descendants, itself
 * excluded. It is always decidable, and its cursor anchor is its world position.
 */
using System;
using System.Linq;
using HeavisideCreations;
using HeavisideCreations.UI;
using HeavisideCreations.UI.Menu;
using HeavisideCreations.Sts;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

namespace Fensalix.Test
{
    class MenuItemViewTest : MonoBehaviourEx, IMenuItem
    {
        public bool IsDecidable { get => true; }
        
        public Vector2 CursorMoveAnchor { get => GetCursorAnchor(); }
        
        public IObservable<Unit> Focused { get => m_Focused; }
        
        private Subject<Unit> m_Focused = new Subject<Unit>();
        
        public IObservable<Unit> Clicked { get => m_Clicked; }
        
        private Subject<Unit> m_Clicked = new Subject<Unit>();
        
        private IFocusable[] m_Focusables;

        private void Awake()
        {
            // The subjects are disposed when this GameObject is destroyed.
            m_Focused.AddTo(this);
            m_Clicked.AddTo(this);

            // 自身と子孫のGameObjectのIFocusableコンポーネントのうち、自分自身以外のものをm_Focusablesに割り当てる。
            m_Focusables
                = GetComponentsInChildren<IFocusable>()
                .Where(component => component != (this as IFocusable))
                .ToArray();
        }
        
        private UnityEngine.Transform m_Transform;
       
        /// <summary>
        /// The transform is cached on the first call. Converting to Vector2 drops the z coordinate.
        /// </summary>
        private Vector2 GetCursorAnchor()
        {
            if (m_Transform == null)
            {
                m_Transform = transform;
            }
            return m_Transform.position;
        }
        
        /// <summary>
        /// This works only after Awake has filled m_Focusables.
        /// </summary>
        public void SetFocusing( bool isFocusing )
        {
            foreach( IFocusable focusable in m_Focusables ){
                focusable.SetFocusing(isFocusing);
            }
        }

        public void OnPointerClick( PointerEventData eventData )
        {
            m_Clicked.OnNext(Unit.Default);
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            m_Focused.OnNext(Unit.Default);
        }
    }
}
