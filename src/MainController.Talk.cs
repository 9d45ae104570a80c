using Fensalix.Talk.Model;
using Fensalix.Talk.View;
using Fensalix.UserData.Model;
using HeavisideCreations;
using UniRx;

namespace Fensalix
{
    partial class MainController
    {
        /// <summary>会話に必要なマスタ・View・ログを用意する。The conversations find the talk view and the day's objects (fader, key help, fast-forward, props) here.</summary>
        private void SetupTalk(IModifiableUserData userData, IMessageLog messageLog)
        {
            m_TalkViewObject.SetActive(true);
            ServiceLocator.Register(m_TalkViewObject.GetComponent<ITalkView>()).AddTo(this);
            ServiceLocator.Register(m_DayArgs).AddTo(this);
        }
    }
}
