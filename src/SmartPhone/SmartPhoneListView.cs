/*
 * List screen that rebuilds its rows from label strings by cloning a template beside it. The
 * clones that remain decidable go to a fresh generic menu view, which handles focus. Rows that are
 * not decidable after SetEnabled stay visible but are not passed to that view, so focus and
 * decision indexes count only the decidable rows. Entering resolves the localized title each time.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.Recollection.View;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using UnityEngine.UI;
using IMessageManager = HeavisideCreations.Message.IMessageManager;

namespace Fensalix.SmartPhone
{
    /// <summary>
    /// スマートフォンの一覧画面。行は m_RowTemplate (MenuItem と Text) の複製で、無効な行は表示だけでフォーカスされない。
    /// Exit hides the screen and Enter shows it again.
    /// </summary>
    internal sealed class SmartPhoneListView : MonoBehaviourEx, IRecollectionSelectView
    {
        [SerializeField] private Text m_Title;
        [SerializeField] private string m_TitleMessageId;
        [SerializeField] private GameObject m_RowTemplate;

        private readonly List<GameObject> m_Rows = new List<GameObject>();
        /// <summary>
        /// Starts as an empty menu, so the view works before any rows are set.
        /// </summary>
        private IMenuView m_View = MenuViewFactory.CreateMenuView(new IMenuItem[0], null);

        public IReadOnlyList<IMenuItemNode> Nodes => m_View.Nodes;

        public void SetRecollections(IReadOnlyList<string> labels) => SetRows(labels);

        /// <summary>Replaces the rows; a row whose isEnabled is false is left out of the focusable rows.</summary>
        public void SetRows(IReadOnlyList<string> labels, IReadOnlyList<bool> isEnabled = null)
        {
            foreach (var row in m_Rows)
            {
                // Deactivated first because Destroy takes effect only at frame end; this way old
                // rows disappear at once.
                row.SetActive(false);
                Destroy(row);
            }
            m_Rows.Clear();
            var items = new List<IMenuItem>();
            for (int i = 0; i < labels.Count; i++)
            {
                // Clones share the template's parent; the template itself is left unchanged and is
                // not added to m_Rows.
                var row = Instantiate(m_RowTemplate, m_RowTemplate.transform.parent);
                row.name = "Row" + i;
                row.GetComponent<Text>().text = labels[i];
                row.SetActive(true);
                m_Rows.Add(row);
                var item = row.GetComponent<MenuItem>();
                // Without an isEnabled list every row is enabled; with one, the list needs an
                // entry for each label.
                item.SetEnabled(isEnabled == null || isEnabled[i]);
                if (item.IsDecidable) { items.Add(item); }
            }
            m_View = MenuViewFactory.CreateMenuView(items.ToArray(), null);
        }

        public void ChangeFocus(int index) => m_View.ChangeFocus(index);

        public void SetEnabled(bool isEnabled) => m_View.SetEnabled(isEnabled);

        public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken)
        {
            m_Title.text = ServiceLocator.Resolve<IMessageManager>().Get(m_TitleMessageId);
            gameObject.SetActive(true);
            return m_View.Enter(isInitialEnabled, cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            gameObject.SetActive(false);
            return m_View.Exit(cancellationToken);
        }
    }
}
