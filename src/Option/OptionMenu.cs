/*
 * Runs the option screen. Entering subscribes to the list menu's decisions and cancel. A decision
 * clones the matching hidden sub-menu template under this object and disables the list until that
 * clone is cancelled. Cancelling the list disposes the screen and then signals ExitFinished. Save
 * requests from any open sub-menu are forwarded through one shared subject.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;

namespace Fensalix.Option
{
    /// <summary>
    /// オプションメニュー (UI/Option/OptionMenu): サウンド、言語、入力の一覧。選んだ行の設定メニューを開き、
    /// キャンセルで閉じる
    /// </summary>
    internal sealed class OptionMenu : MonoBehaviourEx, IOptionMenu
    {
        /// <summary>一覧のメニュー</summary>
        [SerializeField]
        private GameObject m_SelectMenuObject;
        /// <summary>一覧の行ごとの設定メニューの雛形 (非表示)。開くたびに複製する</summary>
        [SerializeField]
        private GameObject[] m_SubMenuObjects;

        private readonly Subject<Unit> m_ExitFinished = new Subject<Unit>();
        private readonly Subject<Unit> m_SaveGameTriggered = new Subject<Unit>();
        private IMenuPresenter m_SelectMenu;

        public IObservable<Unit> ExitFinished => m_ExitFinished;
        public IObservable<Unit> SaveGameTriggered => m_SaveGameTriggered;

        public UniTask Enter(CancellationToken cancellationToken)
        {
            m_SelectMenu = m_SelectMenuObject.GetComponent<IMenuPresenter>();
            // The decided index selects from m_SubMenuObjects, so list rows and templates must
            // line up; for example, row 2 opens template 2.
            m_SelectMenu.Decided.Subscribe(OpenSubMenu).AddTo(this);
            m_SelectMenu.Cancelled.Subscribe(_ =>
            {
                Dispose();
                m_ExitFinished.OnNext(Unit.Default);
            }).AddTo(this);
            return m_SelectMenu.Enter(0, true, null, cancellationToken);
        }

        private void OpenSubMenu(int index)
        {
            m_SelectMenu.SetEnabled(false);
            var subMenuObject = Instantiate(m_SubMenuObjects[index], transform);
            subMenuObject.SetActive(true);
            var subMenu = subMenuObject.GetComponent<OptionSubMenuPresenter>();
            // Subscriptions are tied to the clone, so they end when the clone is destroyed.
            subMenu.SaveGameTriggered.Subscribe(m_SaveGameTriggered.OnNext).AddTo(subMenu);
            subMenu.Cancelled.Subscribe(_ =>
            {
                subMenu.Exit();
                Destroy(subMenuObject);
                m_SelectMenu.SetEnabled(true);
            }).AddTo(subMenu);
            subMenu.Enter(-1);
        }

        public void Dispose()
        {
            // Unity's overloaded null check skips everything once this component has already been
            // destroyed.
            if (this != null)
            {
                m_SelectMenu?.Exit();
                Destroy(gameObject);
            }
        }
    }
}
