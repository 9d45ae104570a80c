/*
 * Title menu view. It turns the enabled flags in the menu args into a list of selectable item
 * components, puts items whose flag is off into their disabled state, and builds a controllable
 * menu view from the kept items when entered. ReceiveArgs must run before Enter, which reads the
 * kept items. Nodes, ChangeFocus and SetEnabled need the menu view that Enter creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI;
using HeavisideCreations.UI.Menu;
using UnityEngine;

namespace Fensalix.Title
{
    /// <summary>
    /// 表示用のメニュービュー
    /// </summary>
    internal sealed class TitleMenuView : MonoBehaviourEx, ITitleMenuView
    {
        /// <summary>メニュー項目の選択ビュー</summary>
        [SerializeField]
        private GameObject[] m_MenuItemObjects;

        private IControllableMenuView m_MenuView;
        private IMenuItem[] m_MenuItems;

        public IReadOnlyList<IMenuItemNode> Nodes => m_MenuView.Nodes;


        /// <inheritdoc/>
        public void ChangeFocus(int index)
        {
            m_MenuView.ChangeFocus(index);
        }

        /// <inheritdoc/>
        public void SetEnabled(bool isEnabled)
        {
            m_MenuView.SetEnabled(isEnabled);
        }

        /// <inheritdoc/>
        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            // Reads the "MenuItemList" entry, in which each item needs an "IsEnabled" bool; item i
            // matches m_MenuItemObjects[i].
            var menuItems = args["MenuItemList"] as IReadOnlyList<IReadOnlyDictionary<string, object>>;
            var enabledMenuItems = new List<IMenuItem>();
            for (var i = 0; i < menuItems.Count; i++)
            {
                var isEnabled = (bool)menuItems[i]["IsEnabled"];
                if (!isEnabled)
                {
                    // Items whose flag is off are set to disabled and skipped, so menu indices
                    // count enabled items only; with flags false,true,false,… the menu's first
                    // item is object 1.
                    m_MenuItemObjects[i].GetComponent<IEnablable>().SetEnabled(false);
                    continue;
                }

                enabledMenuItems.Add(m_MenuItemObjects[i].GetComponent<IMenuItem>());
            }

            m_MenuItems = enabledMenuItems.ToArray();
        }

        /// <inheritdoc/>
        public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken = default)
        {
            // A new menu view is built on each Enter from the items kept by the last ReceiveArgs,
            // with cursors taken from this object.
            m_MenuView = MenuViewFactory.CreateMenuView(m_MenuItems, MenuViewUtil.GetCursors(this));
            return m_MenuView.Enter(isInitialEnabled, cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException();
        }
    }
}
